/*
 * Reads a sync-configuration JSON answer into a SyncConfigurationResult and keeps the last valid
 * one in a static property that every caller shares. Property names are matched
 * case-insensitively, and booleans are accepted as JSON booleans, numeric strings, "true"/"false"
 * strings or integers. A malformed answer returns false and leaves the previous configuration in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace PritaTia.Services
{
    public interface ICompanyInfoService
    {
    }

    /// <summary>
    /// The layout part of a sync configuration answer, as TryParseSyncConfigurationResponse reads it.
    /// </summary>
    public record SyncConfigurationResult(string? ServiceTitle, bool SerialVisible, bool SerialEditable, List<string> Columns);

    public class CompanyInfoService : ICompanyInfoService
    {
        private readonly HttpClient _httpClient;

        /// <summary>
        /// Static, so every instance and the helper share one value, which stays null until a
        /// response parses.
        /// </summary>
        public static SyncConfigurationResult? LastSyncConfiguration { get; set; }

        public CompanyInfoService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }
    }

    public static class CompanyInfoHelper
    {
        public static bool TryParseSyncConfigurationResponse(string content)
        {
            if (string.IsNullOrWhiteSpace(content))
            {
                return false;
            }

            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(content);
            }
            catch
            {
                return false;
            }

            using (document)
            {
                // A missing "layout" object (any letter case) rejects the whole answer.
                if (!TryGetProperty(document.RootElement, out JsonElement layout, "layout"))
                {
                    return false;
                }

                var columnNames = new List<string>();
                // Columns are optional: a missing or non-array "columns" leaves the list empty,
                // and blank names are dropped.
                if (TryGetProperty(layout, out JsonElement columns, "columns") && columns.ValueKind == JsonValueKind.Array)
                {
                    foreach (var c in columns.EnumerateArray())
                    {
                        var colName = c.GetString();
                        if (!string.IsNullOrWhiteSpace(colName))
                        {
                            columnNames.Add(colName);
                        }
                    }
                }

                // The first of these four names that holds a readable boolean decides. When none
                // does, parsing fails and LastSyncConfiguration is not overwritten.
                if (!TryGetNullableBool(layout, out bool? serialVisible, "serialVisible", "serialVisibleInHeader", "serialVisibleInGrid", "enableSerial"))
                {
                    return false;
                }

                // If 'serial' is already in columns, override 'serialVisible'
                if (columnNames.Contains("serial", StringComparer.OrdinalIgnoreCase))
                {
                    serialVisible = true;
                }

                // Guardar la última configuración válida para sacar el permiso de automatización
                var hasAutomation = TryGetNullableBool(layout, out bool? automatizar, "automatizar");
                // SerialEditable is true only when "automatizar" is present and false. For
                // example, "automatizar": "0" reads as false and gives true, while an absent key
                // or "1" gives false. ServiceTitle is kept only when it is a JSON string.
                CompanyInfoService.LastSyncConfiguration = new SyncConfigurationResult(
                    ServiceTitle: TryGetProperty(layout, out var serviceTitle, "serviceTitle") && serviceTitle.ValueKind == JsonValueKind.String ? serviceTitle.GetString() : null,
                    SerialVisible: serialVisible == true,
                    SerialEditable: hasAutomation ? automatizar == false : false,
                    Columns: columnNames
                );

                return true;
            }
        }

        public static bool TryGetNullableBool(JsonElement element, out bool? value, params string[] propertyNames)
        {
            // Names are tried in the order given. A present but unreadable property, such as null
            // or "yes", is skipped and the next name is tried.
            foreach (var name in propertyNames)
            {
                if (!TryGetProperty(element, out JsonElement property, name))
                {
                    continue;
                }

                if (property.ValueKind is JsonValueKind.True or JsonValueKind.False)
                {
                    value = property.GetBoolean();
                    return true;
                }

                if (property.ValueKind == JsonValueKind.String)
                {
                    var text = property.GetString();
                    if (bool.TryParse(text, out bool parsedBool))
                    {
                        value = parsedBool;
                        return true;
                    }

                    // Strings that are not true/false fall back to integers: "2" gives true and
                    // "0" gives false.
                    if (int.TryParse(text, out var parsedInt))
                    {
                        value = parsedInt != 0;
                        return true;
                    }
                }

                if (property.ValueKind == JsonValueKind.Number)
                {
                    value = property.GetInt32() != 0;
                    return true;
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Returns the first property whose name matches ignoring case, so of two keys differing
        /// only in case the earlier one wins.
        /// </summary>
        private static bool TryGetProperty(JsonElement element, out JsonElement value, string propertyName)
        {
            foreach (var property in element.EnumerateObject())
            {
                if (!property.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                value = property.Value;
                return true;
            }

            value = default;
            return false;
        }
    }
}

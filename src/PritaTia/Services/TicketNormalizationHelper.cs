/*
 * Folds text for accent- and case-insensitive ticket searches. Normalize strips diacritics and
 * lowercases. ContainsAny tests whether the folded term occurs inside the folded source.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PritaTia.Features.Tickets.Services;

namespace PritaTia.Services
{
    public static class TicketNormalizationHelper
    {
        public static string Normalize(string? value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            // FormD splits letters from their accents so the loop can drop the NonSpacingMark
            // characters. For example, "  Ácción " becomes "accion".
            var normalized = value.Normalize(System.Text.NormalizationForm.FormD);
            var builder = new System.Text.StringBuilder(normalized.Length);
            foreach (var c in normalized)
            {
                var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
                if (unicodeCategory != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(c);
                }
            }

            return builder.ToString().Normalize(System.Text.NormalizationForm.FormC).Trim().ToLowerInvariant();
        }

        public static bool ContainsAny(string? source, string? term)
        {
            // An empty term, or one that folds to nothing, matches every source, so a cleared
            // search box shows all tickets.
            if (string.IsNullOrWhiteSpace(term))
            {
                return true;
            }

            var normalizedTerm = Normalize(term);
            if (normalizedTerm.Length == 0)
            {
                return true;
            }

            return Normalize(source).Contains(normalizedTerm, StringComparison.Ordinal);
        }
    }
}

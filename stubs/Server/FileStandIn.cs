// Stand-in for the backend's firmware analysis and patching, which cannot be rebuilt. Everything
// is computed from the request: a feature counts as found when its tag (EGR, DPF, ...) occurs in
// the file as ASCII, DTCs are the codes like P0401 found in the file, and running a feature or
// removing a DTC overwrites its text with '-'.
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace StandInServer;

public static class FileStandIn
{
    /// <summary>Bit i of the client's FeatureFlags / FeatureFoundFlags / FeatureExecuteFlags.</summary>
    public static readonly string[] FeatureTags =
    {
        "EGR", "CAT", "EVAP", "DPF", "SCR", "SAP", "FLAP", "SPL", "IMMO", "HPPLUS",
        "NOX", "TVA", "OPF", "READINESS", "STARTSTOP"
    };

    /// <summary>Bit 18 + i of FeatureFoundFlags (SpeedLimiter .. FlashFromCeList): found only, never patched; the client lists them as ecology/premium features.</summary>
    public static readonly string[] ListedFeatureTags =
    {
        "SPEEDLIMIT", "LOWPOWER", "ISG", "FLATSHIFT", "CONSUMPTION", "CLEANING", "HEATMODE", "TVPI", "CYL4CUT", "LLC", "REVLIMIT", "CELIST"
    };

    public const long HpPlus = 1 << 9;
    public const long SendReport = 1 << 15;
    public const long RestoreStock = 1 << 16;
    public const long BackUp = 1 << 17;
    private const long PatchableFeatures = SendReport - 1;

    public const int Analysed = 1;
    public const int AnalyseFileExecuted = 2;
    public const int SaveFileReady = 4;
    public const int SaveFile = 8;
    public const int SaveFileExecuted = 16;

    private static readonly Regex DtcPattern = new(@"\b[PCBU][0-3][0-9A-F]{3}\b", RegexOptions.Compiled);

    public static byte[] Bytes(JToken? token) =>
        token is { Type: JTokenType.String } && token.ToString().Length > 0
            ? Convert.FromBase64String(token.ToString())
            : token is { Type: JTokenType.Bytes } ? (byte[])((JValue)token).Value! : Array.Empty<byte>();

    public static long Flags(JToken? token) =>
        token is { Type: JTokenType.Integer } ? token.Value<long>() : 0;

    public static string Hash(byte[] data) => Convert.ToHexString(SHA256.HashData(data));

    private static string Text(byte[] data) => Encoding.Latin1.GetString(data);

    public static long FoundFeatures(byte[] data)
    {
        var text = Text(data);
        long found = SendReport | RestoreStock;
        for (var i = 0; i < FeatureTags.Length; i++)
            if (text.Contains(FeatureTags[i], StringComparison.Ordinal))
                found |= 1L << i;
        for (var i = 0; i < ListedFeatureTags.Length; i++)
            if (text.Contains(ListedFeatureTags[i], StringComparison.Ordinal))
                found |= 1L << (18 + i);
        return found;
    }

    public static List<string> FoundDtcs(byte[] data) =>
        DtcPattern.Matches(Text(data)).Select(m => m.Value).Distinct().ToList();

    /// <summary>Fills the analysis of the uploaded file into the request; null or an error text.</summary>
    public static string? Analyse(JObject result)
    {
        var ori = Bytes(result["OriFile"]);
        if (ori.Length == 0)
            return "The file is empty.";

        var found = FoundFeatures(ori);
        var dtcs = FoundDtcs(ori);
        var featureCount = Enumerable.Range(0, FeatureTags.Length).Count(i => (found & (1L << i)) != 0);

        result["FeaturesFound"] = found;
        result["FeaturesExecuted"] = 0;
        result["DtcOnlyExecuted"] = 0;
        result["PatchNotFound"] = 0;
        result["LstDtcs"] = new JArray(dtcs);
        result["LstDtcsSelected"] = new JArray(dtcs.Select(_ => false));
        result["ModFile"] = Array.Empty<byte>();
        result["ProcFlags"] = Analysed | AnalyseFileExecuted;
        result["ErrorMessage"] = string.Empty;
        result["Messages"] = new JArray(
            $"{result["FileName"]}: {ori.Length} bytes analysed with {result["MethodName"]}.",
            $"{featureCount} feature(s) and {dtcs.Count} DTC(s) found.");
        return null;
    }

    /// <summary>
    /// Runs the requested features and DTC removals on the session's file; null or an error text.
    /// The feature to run is FeaturesExecuted (Features when that is None); a feature also in
    /// DtcOnlyExecuted runs without its patch; a requested feature whose tag is not in the file
    /// comes back in PatchNotFound.
    /// </summary>
    public static string? Process(JObject result, byte[] sessionFile, bool hpPlusActive, out bool reportRequested)
    {
        var ori = Bytes(result["OriFile"]);
        if (ori.Length == 0)
        {
            ori = sessionFile;
            result["OriFile"] = ori;
        }

        var requested = Flags(result["FeaturesExecuted"]);
        if (requested == 0)
            requested = Flags(result["Features"]);
        var dtcOnly = Flags(result["DtcOnlyExecuted"]) & requested & PatchableFeatures;
        reportRequested = (requested & SendReport) != 0;
        var messages = new JArray();
        result["ErrorMessage"] = string.Empty;
        result["PatchNotFound"] = 0;

        var current = Bytes(result["ModFile"]);
        var work = (current.Length > 0 ? current : ori).ToArray();

        if ((requested & RestoreStock) != 0)
        {
            result["ModFile"] = ori;
            result["FeaturesExecuted"] = RestoreStock;
            result["ProcFlags"] = (Flags(result["ProcFlags"]) | SaveFileReady) & ~(long)(SaveFile | SaveFileExecuted);
            result["Messages"] = new JArray("The stock file was restored.");
            result["ErrorMessage"] = "Stock restored.";
            return null;
        }

        if ((requested & BackUp) != 0)
        {
            result["ModFile"] = work;
            result["FeaturesExecuted"] = BackUp;
            result["Messages"] = new JArray("The backup of the current file is ready.");
            return null;
        }

        if ((requested & HpPlus) != 0 && !hpPlusActive)
            return "HP+ is not active on this account.";

        var text = Text(work);
        var found = FoundFeatures(work);
        var patched = requested & found & PatchableFeatures & ~dtcOnly;
        var notFound = requested & ~found & PatchableFeatures & ~dtcOnly;
        var executed = patched | dtcOnly;
        for (var i = 0; i < FeatureTags.Length; i++)
        {
            var bit = 1L << i;
            if ((patched & bit) != 0)
            {
                text = text.Replace(FeatureTags[i], new string('-', FeatureTags[i].Length), StringComparison.Ordinal);
                messages.Add($"{FeatureTags[i]} executed.");
            }
            else if ((dtcOnly & bit) != 0)
                messages.Add($"{FeatureTags[i]} executed without patch.");
            else if ((notFound & bit) != 0)
                messages.Add($"{FeatureTags[i]}: no patch found in this file.");
        }

        var removed = RemoveSelectedDtcs(result, ref text);
        if (removed > 0)
            messages.Add($"{removed} DTC(s) removed.");

        if (reportRequested)
        {
            executed |= SendReport;
            result["ErrorMessage"] = "Report sent.";
        }

        result["FeaturesExecuted"] = executed;
        result["PatchNotFound"] = notFound;
        result["Messages"] = messages;

        if (patched == 0 && removed == 0)
            return null;

        result["ModFile"] = Encoding.Latin1.GetBytes(text);
        result["ProcFlags"] = (Flags(result["ProcFlags"]) | SaveFileReady) & ~(long)(SaveFile | SaveFileExecuted);
        return null;
    }

    /// <summary>Overwrites each DTC of LstDtcs that LstDtcsSelected marks; the number removed.</summary>
    private static int RemoveSelectedDtcs(JObject result, ref string text)
    {
        var dtcs = result["LstDtcs"]?.ToObject<List<string>>() ?? new();
        var selected = result["LstDtcsSelected"]?.ToObject<List<bool>>() ?? new();
        var removed = 0;
        for (var i = 0; i < dtcs.Count && i < selected.Count; i++)
        {
            if (!selected[i] || !text.Contains(dtcs[i], StringComparison.Ordinal)) continue;
            text = Regex.Replace(text, $@"\b{Regex.Escape(dtcs[i])}\b", new string('-', dtcs[i].Length));
            removed++;
        }
        return removed;
    }

    /// <summary>Marks a file that is ready to save as saved, with the selected DTCs removed; null or an error text.</summary>
    public static string? Save(JObject result)
    {
        var flags = Flags(result["ProcFlags"]);
        var mod = Bytes(result["ModFile"]);
        if ((flags & SaveFileReady) == 0 || mod.Length == 0)
            return "The file has no changes ready to save.";

        var text = Text(mod);
        if (RemoveSelectedDtcs(result, ref text) > 0)
            result["ModFile"] = Encoding.Latin1.GetBytes(text);
        result["ProcFlags"] = flags | SaveFile | SaveFileExecuted;
        result["Messages"] = new JArray($"{result["FileName"]} saved.");
        result["ErrorMessage"] = string.Empty;
        return null;
    }
}

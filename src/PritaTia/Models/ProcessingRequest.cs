/*
 * Data shapes for a processing exchange: ProcessingRequest carries a file name, a method name,
 * original and modified file bytes, and metadata. ProcessingResult carries returned files, feature
 * flags, a version, an error message and optional update details.
 */
using System;
using Newtonsoft.Json;

namespace PritaTia.Models;

public class ProcessingRequest
{
    /// <summary>
    /// Each member is marked for Newtonsoft.Json, which writes byte arrays as Base64 strings; the
    /// non-null defaults make an unfilled request serialize empty strings and empty arrays instead
    /// of nulls.
    /// </summary>
    [JsonProperty]
    public string FileName { get; set; } = string.Empty;
    [JsonProperty]
    public string MethodName { get; set; } = string.Empty;
    [JsonProperty]
    public byte[] OriFile { get; set; } = Array.Empty<byte>();
    [JsonProperty]
    public byte[] ModFile { get; set; } = Array.Empty<byte>();
    [JsonProperty]
    public string Metadata { get; set; } = string.Empty;
}

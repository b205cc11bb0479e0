/*
 * Signature for assigning one string onto a processing result, as the result writers do.
 */
using PritaTia.Models;

/// <summary>
/// ProcessingResultStringSetter, ProcessingResultTextSetter and ProcessingResultLabelSetter share
/// one signature but are distinct types. An instance of one cannot be assigned to another, so each
/// needs its own instance.
/// </summary>
public delegate void ProcessingResultStringSetter(ProcessingResult result, string value);

/*
 * Signature for assigning one string onto a processing result, as the result writers do.
 */
using PritaTia.Models;

public delegate void ProcessingResultStringSetter(ProcessingResult result, string value);

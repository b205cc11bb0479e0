/*
 * Signature that resolves an assembly name to a Version.
 */
using System;
using System.Reflection;

public delegate Version AssemblyVersionResolver(AssemblyName assemblyName);

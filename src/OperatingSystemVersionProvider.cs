/*
 * Signature that derives a Version from an operating system object.
 */
using System;

public delegate Version OperatingSystemVersionProvider(OperatingSystem system);

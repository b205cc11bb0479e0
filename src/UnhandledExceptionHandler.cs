/*
 * Signature mapping unhandled-exception event arguments to a returned object.
 */
using System;

public delegate object UnhandledExceptionHandler(UnhandledExceptionEventArgs args);

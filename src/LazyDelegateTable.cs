/*
 * Declares part of a class that holds one shared, static table of delegates, each created lazily.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed partial class LazyDelegateTable
{
    /// <summary>
    /// Each Lazy runs its factory on the first Value read and returns that same delegate afterward.
    /// </summary>
    private static readonly Lazy<Delegate>[] delegateFactories;
}

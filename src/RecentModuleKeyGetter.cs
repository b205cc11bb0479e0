/*
 * Signature that derives a string from a recent module entry.
 */
using PritaTia.ViewModels;

public delegate string RecentModuleKeyGetter(MainViewModel.RecentModuleInfo info);

/// <summary>
/// Signature for assigning a boolean onto a countdown confirmation dialog.
/// </summary>
public delegate void CountdownDialogBoolSetter(global::PritaTia.Views.CountdownConfirmationDialog dialog, bool value);

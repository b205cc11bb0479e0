// Stand-in for the MaterialDesignThemes.Wpf DialogHost: a content control that lays a dialog over its
// content. Show(content, identifier) opens the content in the host with that identifier and completes
// with the value the content closes it with through CloseDialogCommand.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MaterialDesignThemes.Wpf;

public class DialogHost : ContentControl
{
    private static readonly List<DialogHost> LoadedInstances = new();

    public static readonly DependencyProperty IdentifierProperty =
        DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost));

    public static readonly DependencyProperty IsOpenProperty =
        DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(DialogHost));

    public static readonly DependencyProperty DialogContentProperty =
        DependencyProperty.Register(nameof(DialogContent), typeof(object), typeof(DialogHost));

    public static CloseCommand CloseDialogCommand { get; } = new();

    private TaskCompletionSource<object?>? _session;

    static DialogHost()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogHost), new FrameworkPropertyMetadata(typeof(DialogHost)));
    }

    public DialogHost()
    {
        Loaded += (_, _) => { if (!LoadedInstances.Contains(this)) LoadedInstances.Add(this); };
        Unloaded += (_, _) => LoadedInstances.Remove(this);
        CommandBindings.Add(new CommandBinding(CloseDialogCommand, (_, e) => Close(e.Parameter)));
    }

    public object? Identifier
    {
        get => GetValue(IdentifierProperty);
        set => SetValue(IdentifierProperty, value);
    }

    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        private set => SetValue(IsOpenProperty, value);
    }

    public object? DialogContent
    {
        get => GetValue(DialogContentProperty);
        private set => SetValue(DialogContentProperty, value);
    }

    public static Task<object?> Show(object content, object? dialogIdentifier)
    {
        var host = Find(dialogIdentifier)
            ?? throw new InvalidOperationException($"No loaded DialogHost has the identifier '{dialogIdentifier}'.");
        if (host.IsOpen)
            throw new InvalidOperationException("The DialogHost is already open.");
        host._session = new TaskCompletionSource<object?>();
        host.DialogContent = content;
        host.IsOpen = true;
        CommandManager.InvalidateRequerySuggested();
        return host._session.Task;
    }

    public static bool IsDialogOpen(object? dialogIdentifier) => Find(dialogIdentifier)?.IsOpen == true;

    private static DialogHost? Find(object? dialogIdentifier) =>
        LoadedInstances.LastOrDefault(h => Equals(h.Identifier, dialogIdentifier));

    /// <summary>
    /// This stub closes at once and completes the task, without the DialogClosing event the library
    /// raises first, so no handler can cancel the close.
    /// </summary>
    private void Close(object? result)
    {
        if (!IsOpen) return;
        var session = _session;
        _session = null;
        IsOpen = false;
        DialogContent = null;
        session?.TrySetResult(result);
    }

    /// <summary>Closes the open dialog that holds the target (or the focused element), else the last opened one.</summary>
    public sealed class CloseCommand : RoutedCommand
    {
        /// <summary>
        /// When no open DialogHost encloses the target or the focused element, this stub closes the
        /// most recently loaded open host. The library's routed command instead does nothing when
        /// no host handles it.
        /// </summary>
        public new void Execute(object? parameter, IInputElement? target)
        {
            var host = FindAncestor(target as DependencyObject ?? Keyboard.FocusedElement as DependencyObject)
                ?? LoadedInstances.LastOrDefault(h => h.IsOpen);
            host?.Close(parameter);
        }

        private static DialogHost? FindAncestor(DependencyObject? element)
        {
            while (element != null)
            {
                if (element is DialogHost { IsOpen: true } host) return host;
                element = LogicalTreeHelper.GetParent(element)
                    ?? (element is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(element) : null);
            }
            return null;
        }
    }
}

/*
 * Declares delegate types in the global namespace, each fixing one signature and carrying no
 * behavior of its own. The shapes fall into a few kinds: single-argument selectors and predicates
 * over app models, view models, WPF controls and network objects; two-argument setters that take
 * the target first and the value second; parameterless providers; and functions that return a Task
 * for asynchronous work. A caller binds a method group or lambda whose parameters and return type
 * match, then invokes it. Several names share an identical signature, but each is still a distinct
 * type, and one cannot be assigned to another without wrapping.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;

/// <summary>
/// The Nullable&lt;bool&gt; carries all three ToggleButton states: true, false, and null for
/// indeterminate.
/// </summary>
public delegate void CheckStateChangedHandler(ToggleButton button, Nullable<System.Boolean> isChecked);

/// <summary>
/// Predicates return true for a match. Filters built on them keep the items for which the predicate
/// returns true.
/// </summary>
public delegate bool ProcessInfoPredicate(PritaTia.Helpers.ProcessInfo process);

public delegate bool WaitHandlePredicate(System.Threading.EventWaitHandle handle);

public delegate DateTime TicketMessageDateSelector(PritaTia.Models.TicketMessage message);

public delegate void UnobservedTaskExceptionHandler(System.Threading.Tasks.UnobservedTaskExceptionEventArgs args);

public delegate void DisposableAction(IDisposable disposable);

public delegate bool UIElementPredicate(System.Windows.UIElement element);

/// <summary>
/// Returns the DispatcherOperation so the caller can await or poll the queued action instead of
/// blocking the calling thread.
/// </summary>
public delegate System.Windows.Threading.DispatcherOperation DispatcherInvokeFunc(System.Windows.Threading.Dispatcher dispatcher, Action action);

public delegate System.Net.NetworkInformation.PhysicalAddress NetworkInterfacePhysicalAddressSelector(System.Net.NetworkInformation.NetworkInterface networkInterface);

public delegate string TicketItemTextSelector(PritaTia.Models.TicketItem item);

/// <summary>
/// Parameterless and returns an array, the same shape as NetworkInterface.GetAllNetworkInterfaces.
/// </summary>
public delegate System.Net.NetworkInformation.NetworkInterface[] NetworkInterfacesProvider();

/// <summary>
/// A setter-style handler that receives the view model and the whole replacement collection, not
/// single added or removed items.
/// </summary>
public delegate void MainBrandsChangedHandler(PritaTia.ViewModels.MainViewModel viewModel, System.Collections.ObjectModel.ObservableCollection<PritaTia.ViewModels.MainViewModel.BrandViewModel> brands);

public delegate void ProcessingResultExecuteFlagsSetter(PritaTia.Models.ProcessingResult result, PritaTia.Models.FeatureExecuteFlags flags);

public delegate string HardwareInfoStringSelector(PritaTia.Helpers.HardwareInfo info);

public delegate void WindowAction(System.Windows.Window window);

public delegate void ControlBrushSetter(System.Windows.Controls.Control control, System.Windows.Media.Brush brush);

public delegate MaterialDesignThemes.Wpf.Theme PaletteThemeSelector(MaterialDesignThemes.Wpf.PaletteHelper paletteHelper);

public delegate PritaTia.Models.ProcessingResult MainProcessingResultProvider(PritaTia.ViewModels.MainViewModel viewModel);

public delegate void ReconnectDialogAction(PritaTia.Views.ReconnectDialog dialog);

public delegate void NotifyIconIconSetter(System.Windows.Forms.NotifyIcon notifyIcon, System.Drawing.Icon icon);

public delegate System.Threading.Tasks.Task SemaphoreTaskFunc(System.Threading.SemaphoreSlim semaphore);

public delegate void ProcessingResultTextSetter(PritaTia.Models.ProcessingResult result, string value);

/// <summary>
/// Same shape as System.Action, but a separate type, so an Action instance has to be wrapped before
/// it can be assigned here.
/// </summary>
public delegate void VoidAction();

public delegate System.Net.Http.HttpMethod HttpMethodProvider();

public delegate bool BoolToVisibilityConverterPredicate(PritaTia.Converters.BoolToVisibilityConverter converter);

/// <summary>
/// Same shape as Delegate.Combine. A null argument there returns the other delegate unchanged.
/// </summary>
public delegate System.Delegate DelegateCombiner(System.Delegate first, System.Delegate second);

public delegate void MessageDialogTypeHandler(PritaTia.Views.MessageDialog dialog, PritaTia.Services.MessageType type);

public delegate void ConfirmationDialogMessageHandler(PritaTia.Views.ConfirmationDialog dialog, string message);

public delegate void NotificationPollerToggleHandler(PritaTia.Services.NotificationPollerService service, bool value);

public delegate System.Windows.Controls.ItemContainerGenerator ItemsControlGeneratorProvider(System.Windows.Controls.ItemsControl itemsControl);

public delegate void SystemInfoStringListSetter(PritaTia.Helpers.SystemInfo info, List<string> values);

public delegate string TicketItemLabelSelector(PritaTia.Models.TicketItem item);

public delegate string TicketItemTitleSelector(PritaTia.Models.TicketItem item);

public delegate bool BrandViewModelPredicate(PritaTia.ViewModels.MainViewModel.BrandViewModel brand);

/// <summary>
/// StringSupplier, TextSupplier, ConfigTextProvider and ConfigNameProvider share one signature but
/// cannot be assigned to one another.
/// </summary>
public delegate string StringSupplier();

public delegate string TicketThreadTextSelector(PritaTia.ViewModels.TicketThreadViewModel viewModel);

public delegate Nullable<DateTime> UserDateSelector(PritaTia.Models.User user);

public delegate PritaTia.Services.DeviceType AuthenticationDeviceTypeSelector(PritaTia.Services.AuthenticationService service);

public delegate System.Windows.Controls.ItemCollection ItemsControlItemsProvider(System.Windows.Controls.ItemsControl itemsControl);

public delegate void ProcessingResultBytesSetter(PritaTia.Models.ProcessingResult result, byte[] data);

public delegate void CountdownDialogMessageHandler(PritaTia.Views.CountdownConfirmationDialog dialog, string message);

public delegate void NotificationPollerItemsHandler(PritaTia.Services.NotificationPollerService service, EventHandler<List<PritaTia.Models.NotificationItem>> handler);

public delegate void BrandModulesChangedHandler(PritaTia.ViewModels.MainViewModel.BrandViewModel brand, System.Collections.ObjectModel.ObservableCollection<PritaTia.ViewModels.MainViewModel.ModuleViewModel> modules);

public delegate void DispatcherTimerAction(System.Windows.Threading.DispatcherTimer timer);

/// <summary>
/// The six tuple elements are unnamed, so callers read them as Item1 through Item6 in the declared
/// order. That order is bool, User, string, ProcessingResult, string, DeviceType. Reordering the
/// type arguments changes the meaning of every existing ItemN access.
/// </summary>
public delegate System.Threading.Tasks.Task<(System.Boolean, PritaTia.Models.User, System.String, PritaTia.Models.ProcessingResult, System.String, PritaTia.Services.DeviceType)> ApiLoginTaskFunc(PritaTia.Services.ApiService apiService, System.String username, System.String password);

public delegate string MainViewModelTextSelector(PritaTia.ViewModels.MainViewModel viewModel);

public delegate void MainViewModelFlagHandler(PritaTia.ViewModels.MainViewModel viewModel, System.Boolean value);

public delegate void ButtonBaseRoutedHandlerBinder(System.Windows.Controls.Primitives.ButtonBase button, System.Windows.RoutedEventHandler handler);

public delegate void ProcessingResultAction(PritaTia.Models.ProcessingResult result);

public delegate string ModuleViewModelTextSelector(PritaTia.ViewModels.MainViewModel.ModuleViewModel module);

public delegate void FrameworkElementRoutedHandlerBinder(System.Windows.FrameworkElement element, System.Windows.RoutedEventHandler handler);

public delegate void MainViewModelStateHandler(PritaTia.ViewModels.MainViewModel viewModel, System.Boolean value);

public delegate void MainViewModelVisibilityHandler(PritaTia.ViewModels.MainViewModel viewModel, System.Boolean value);

/// <summary>
/// Takes the handler first and the options second, matching the order in which SslOptions is
/// assigned on a SocketsHttpHandler.
/// </summary>
public delegate void SocketsHandlerSslConfigurer(System.Net.Http.SocketsHttpHandler handler, System.Net.Security.SslClientAuthenticationOptions options);

/// <summary>
/// Same shape as string.Compare with a StringComparison. The result is negative, zero or positive,
/// not limited to -1, 0 and 1.
/// </summary>
public delegate Int32 StringCompareFunc(System.String first, System.String second, StringComparison comparison);

public delegate void ComponentAction(System.ComponentModel.Component component);

public delegate void MainViewModelEnabledHandler(PritaTia.ViewModels.MainViewModel viewModel, System.Boolean value);

public delegate string MainViewModelNameSelector(PritaTia.ViewModels.MainViewModel viewModel);

public delegate void LoginHardwareDtoStringHandler(PritaTia.Services.LoginHardwareDto dto, string value);

public delegate string TicketMessageTextSelector(PritaTia.Models.TicketMessage message);

public delegate string MainViewModelTitleSelector(PritaTia.ViewModels.MainViewModel viewModel);

public delegate void OpenFileDialogResultHandler(Microsoft.Win32.OpenFileDialog dialog, System.Boolean value);

/// <summary>
/// Same shape as IEnumerable.GetEnumerator. The enumerator is non-generic, so items arrive as
/// object.
/// </summary>
public delegate System.Collections.IEnumerator EnumerableEnumeratorProvider(System.Collections.IEnumerable enumerable);

public delegate string TextSupplier();

/// <summary>
/// Handlers of this shape receive an EventHandler&lt;int&gt; to attach to or detach from the
/// service. Detaching needs the same delegate instance that was attached.
/// </summary>
public delegate void NotificationPollerCountHandler(PritaTia.Services.NotificationPollerService service, System.EventHandler<System.Int32> handler);

public delegate string DtcErrorTextSelector(PritaTia.ViewModels.MainViewModel.DtcErrorViewModel error);

public delegate void EventHandlerAction(EventHandler handler);

public delegate PritaTia.Properties.Settings SettingsProvider();

public delegate void HardwareInfoStringSetter(PritaTia.Helpers.HardwareInfo info, string value);

public delegate void UnobservedTaskEventHandlerAction(EventHandler<System.Threading.Tasks.UnobservedTaskExceptionEventArgs> handler);

/// <summary>
/// Returns object because UnhandledExceptionEventArgs.ExceptionObject is typed object and is not
/// guaranteed to be an Exception.
/// </summary>
public delegate object UnhandledExceptionResultSelector(System.UnhandledExceptionEventArgs args);

/// <summary>
/// Takes Func&lt;Task&gt; rather than Action, matching the Task.Run overload. That overload unwraps
/// the inner task, so the returned Task completes when the async body finishes.
/// </summary>
public delegate System.Threading.Tasks.Task TaskFactoryRunner(Func<System.Threading.Tasks.Task> function);

/// <summary>
/// Has the shape of ExceptionDispatchInfo.Throw, which rethrows a captured exception with its
/// original stack trace.
/// </summary>
public delegate void ExceptionDispatchAction(System.Runtime.ExceptionServices.ExceptionDispatchInfo info);

/// <summary>
/// A null result means the indeterminate state, not an unset value.
/// </summary>
public delegate Nullable<System.Boolean> ToggleButtonStateSelector(System.Windows.Controls.Primitives.ToggleButton button);

public delegate void MainViewModelSwitchHandler(PritaTia.ViewModels.MainViewModel viewModel, System.Boolean value);

public delegate void HardwareInfoTextSetter(PritaTia.Helpers.HardwareInfo info, string value);

public delegate List<System.Boolean> ProcessingResultFlagListSelector(PritaTia.Models.ProcessingResult result);

public delegate string StringNormalizer(System.String text);

/// <summary>
/// Returns a StringComparer instance rather than comparing directly, so a caller can pass it to
/// dictionaries or sorts.
/// </summary>
public delegate StringComparer StringComparerProvider();

public delegate System.Diagnostics.Process ProcessProvider();

/// <summary>
/// Returns null when the user has no date to report, so callers need a HasValue check before
/// reading Value.
/// </summary>
public delegate Nullable<DateTime> UserLastDateSelector(PritaTia.Models.User user);

public delegate string HardwareInfoTextSelector(PritaTia.Helpers.HardwareInfo info);

public delegate void HardwareInfoNameSetter(PritaTia.Helpers.HardwareInfo info, string value);

public delegate System.Collections.ObjectModel.ObservableCollection<PritaTia.ViewModels.MainViewModel.ModuleViewModel> BrandModulesProvider(PritaTia.ViewModels.MainViewModel.BrandViewModel brand);

public delegate void TreeViewItemToggleHandler(System.Windows.Controls.TreeViewItem item, System.Boolean value);

public delegate DateTime RecentModuleDateSelector(PritaTia.ViewModels.MainViewModel.RecentModuleInfo module);

public delegate System.Collections.ObjectModel.ObservableCollection<PritaTia.ViewModels.MainViewModel.BrandViewModel> MainBrandsProvider(PritaTia.ViewModels.MainViewModel viewModel);

public delegate string PasswordBoxTextSelector(System.Windows.Controls.PasswordBox passwordBox);

public delegate void SystemInfoAdapterListSetter(PritaTia.Helpers.SystemInfo info, List<PritaTia.Helpers.NetworkAdapterInfo> adapters);

public delegate System.Boolean SettingsPredicate(PritaTia.Properties.Settings settings);

public delegate object StringObjectFactory(System.String text);

public delegate void MainViewModelAction(PritaTia.ViewModels.MainViewModel viewModel);

public delegate System.Boolean StringPairPredicate(System.String first, System.String second);

public delegate string StringIntFormatter(string text, Int32 number);

public delegate void TicketThreadFlagHandler(PritaTia.ViewModels.TicketThreadViewModel viewModel, System.Boolean value);

public delegate void UIElementMouseHandlerBinder(System.Windows.UIElement element, System.Windows.Input.MouseButtonEventHandler handler);

/// <summary>
/// Matches RoutedCommand.Execute(parameter, target). The target decides where the routed command
/// starts in the element tree.
/// </summary>
public delegate void RoutedCommandExecutor(System.Windows.Input.RoutedCommand command, System.Object parameter, System.Windows.IInputElement target);

public delegate System.Threading.Tasks.Task TicketThreadTaskFunc(PritaTia.ViewModels.TicketThreadViewModel viewModel);

public delegate void UnregisterPCRequestMessageHandler(PritaTia.Views.UnregisterPCRequest dialog, System.String message);

public delegate System.Threading.Tasks.Task MainModuleTaskFunc(PritaTia.ViewModels.MainViewModel viewModel, PritaTia.ViewModels.MainViewModel.ModuleViewModel module);

/// <summary>
/// Paired with PaletteThemeSelector: read a Theme from the PaletteHelper, change it, then apply it
/// back with this shape.
/// </summary>
public delegate void PaletteThemeApplier(MaterialDesignThemes.Wpf.PaletteHelper paletteHelper, MaterialDesignThemes.Wpf.Theme theme);

public delegate System.Threading.Tasks.Task MainViewModelTaskFunc(PritaTia.ViewModels.MainViewModel viewModel);

/// <summary>
/// Returns Task&lt;bool&gt; and takes a duration; the bool is produced asynchronously by whatever
/// method is bound.
/// </summary>
public delegate System.Threading.Tasks.Task<System.Boolean> TimeSpanTaskPredicate(TimeSpan timeSpan);

public delegate void StarRatingDialogMessageHandler(PritaTia.Views.StarRatingDialog dialog, System.String message);

public delegate void ProcessingResultLabelSetter(PritaTia.Models.ProcessingResult result, string value);

public delegate string MainViewModelLabelSelector(PritaTia.ViewModels.MainViewModel viewModel);

/// <summary>
/// Sets RemoteCertificateValidationCallback on the options. A callback bound there returns true to
/// accept the server certificate.
/// </summary>
public delegate void SslOptionsCertificateCallbackSetter(System.Net.Security.SslClientAuthenticationOptions options, System.Net.Security.RemoteCertificateValidationCallback callback);

public delegate void DtcErrorViewModelFlagHandler(PritaTia.ViewModels.MainViewModel.DtcErrorViewModel error, System.Boolean value);

public delegate System.Boolean UIElementVisibilityPredicate(System.Windows.UIElement element);

public delegate void ProcessingResultFoundFlagsSetter(PritaTia.Models.ProcessingResult result, PritaTia.Models.FeatureFoundFlags flags);

public delegate int MainViewModelCountSelector(PritaTia.ViewModels.MainViewModel viewModel);

public delegate string ConfigTextProvider();

/// <summary>
/// Two Int32 inputs and one Int32 result, with no overflow checking implied by the signature.
/// </summary>
public delegate Int32 IntBinaryOperator(Int32 left, Int32 right);

public delegate void ToastNotificationMessageHandler(PritaTia.Services.ToastNotificationService service, System.EventHandler<string> handler);

/// <summary>
/// Same shape as string.IndexOf(char, int). That method returns -1 when the char is absent and
/// throws when startIndex exceeds the length.
/// </summary>
public delegate int StringCharIndexFunc(string text, char value, int startIndex);

public delegate System.TimeSpan LongRangeToTimeSpanFunc(Int64 start, Int64 end);

public delegate System.String ConfigNameProvider();

public delegate string BrandViewModelLabelSelector(PritaTia.ViewModels.MainViewModel.BrandViewModel brand);

public delegate bool AuthenticationServicePredicate(PritaTia.Services.AuthenticationService service);

public delegate string StringFormatter(System.String text);

public delegate string StringDecorator(string text);

public delegate System.Collections.ObjectModel.ObservableCollection<PritaTia.ViewModels.MainViewModel.RecentModuleInfo> MainRecentModulesProvider(PritaTia.ViewModels.MainViewModel viewModel);

public delegate System.Windows.Media.Color SolidColorBrushColorSelector(System.Windows.Media.SolidColorBrush brush);

/// <summary>
/// Same shape as HashAlgorithm.ComputeHash(byte[]). The output length is fixed by the algorithm,
/// not by the input.
/// </summary>
public delegate System.Byte[] HashAlgorithmComputer(System.Security.Cryptography.HashAlgorithm algorithm, System.Byte[] data);

public delegate void NotificationPollerAction(PritaTia.Services.NotificationPollerService service);

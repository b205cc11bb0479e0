/*
 * Signature receiving the main view model and a device type value.
 */
using PritaTia.Services;
using PritaTia.ViewModels;

public delegate void DeviceTypeChangedHandler(MainViewModel viewModel, DeviceType deviceType);

/*
 * Signature receiving the main view model and a subscription type value.
 */
using PritaTia.ViewModels;

public delegate void SubscriptionTypeHandler(MainViewModel viewModel, MainViewModel.SubscriptionType subscriptionType);

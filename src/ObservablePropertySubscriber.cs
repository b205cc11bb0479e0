/*
 * Signature pairing an observable object with a property-changed handler and returning nothing.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;

public delegate void ObservablePropertySubscriber(ObservableObject source, PropertyChangedEventHandler handler);

/*
 * Turns a bool binding into Visible or Collapsed and back again. Any value that is not a bool
 * counts as false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PritaTia.Converters;

/// <summary>
/// true shows the element, false collapses it; Invert turns that round.
/// </summary>
public class BoolToVisibilityConverter : IValueConverter
{
    public bool Invert { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var visible = value is bool flag && flag;
        // The != comparison applies Invert. For example, true with Invert off gives Visible, and
        // true with Invert on gives Collapsed.
        return visible != Invert ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Hidden counts the same as Collapsed, so it gives false unless Invert is set.
        return value is Visibility visibility && (visibility == Visibility.Visible) != Invert;
    }
}

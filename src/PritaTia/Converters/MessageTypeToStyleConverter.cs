using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using PritaTia.Services;

namespace PritaTia.Converters;

/// <summary>
/// Turns a dialog's style into its colour: a reseller colour style (a colour such as "#607D8B",
/// or one of DialogService.ResellerColors' style names) or a MessageType. Gives a Color when the
/// target is a Color, else a brush.
/// </summary>
public class MessageTypeToStyleConverter : IValueConverter
{
    private static readonly Color DefaultColor = (Color)ColorConverter.ConvertFromString("#00A2FF");

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var color = value switch
        {
            MessageType type => FromMessageType(type),
            string style => FromStyle(style),
            _ => DefaultColor
        };

        if (targetType == typeof(Color))
        {
            return color;
        }

        return new SolidColorBrush(color);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    private static Color FromMessageType(MessageType type) => type switch
    {
        MessageType.Warning => (Color)ColorConverter.ConvertFromString("#c5b524"),
        MessageType.Error => (Color)ColorConverter.ConvertFromString("#b02c1d"),
        _ => (Color)ColorConverter.ConvertFromString("#10B981")
    };

    private static Color FromStyle(string style)
    {
        var name = style switch
        {
            "Primary" => "Green",
            "Secondary" => "Blue",
            "Success" => "Teal",
            "Warning" => "Gold",
            "Danger" => "Red",
            _ => style
        };

        try
        {
            return (Color)ColorConverter.ConvertFromString(name);
        }
        catch (FormatException)
        {
            return DefaultColor;
        }
    }
}

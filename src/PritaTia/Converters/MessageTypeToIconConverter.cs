using System;
using System.Globalization;
using System.Windows.Data;
using Jalviza.Icons;
using PritaTia.Services;

namespace PritaTia.Converters;

/// <summary>
/// The icon a message dialog shows for its MessageType; with the parameter "ariaLabel" the name
/// a screen reader reads for it (Erfolg, Warnung, Fehler or Info).
/// </summary>
public class MessageTypeToIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var type = value is MessageType messageType ? messageType : MessageType.Info;
        if (string.Equals(parameter as string, "ariaLabel", StringComparison.OrdinalIgnoreCase))
        {
            return type switch
            {
                MessageType.Success => "Erfolg",
                MessageType.Warning => "Warnung",
                MessageType.Error => "Fehler",
                _ => "Info"
            };
        }

        return MultiIcon.Circle;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

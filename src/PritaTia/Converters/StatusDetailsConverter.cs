/*
 * Lists, comma-separated, the names of whichever of the low eight bits are set in a status value.
 * Higher bits are ignored, and input that is neither a number nor hex text gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace PritaTia.Converters;

/// <summary>
/// Spells out a DTC status byte (a number, or hex text such as "0x2F" or "2F") as the names of
/// its set status bits, in bit order.
/// </summary>
public class StatusDetailsConverter : IValueConverter
{
    /// <summary>
    /// Index i names bit i, so names come out from bit 0 upwards.
    /// </summary>
    private static readonly string[] BitNames =
    {
        "Test failed",
        "Failed this cycle",
        "Pending",
        "Confirmed",
        "Not completed since clear",
        "Failed since clear",
        "Not completed this cycle",
        "Warning indicator"
    };

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        int status;
        if (value is byte or int or long)
        {
            // Only boxed byte, int or long reach this line. A long outside the int range makes
            // Convert.ToInt32 throw an OverflowException.
            status = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }
        else if (value is string text && int.TryParse(text.Trim().Replace("0x", string.Empty, StringComparison.OrdinalIgnoreCase), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var parsed))
        {
            status = parsed;
        }
        else
        {
            // Null, other types, and text that is not hex all end here.
            return string.Empty;
        }

        var details = new List<string>();
        for (var bit = 0; bit < BitNames.Length; bit++)
        {
            // For example, 0x09 has bits 0 and 3 set and gives "Test failed, Confirmed".
            if ((status & (1 << bit)) != 0)
            {
                details.Add(BitNames[bit]);
            }
        }

        // A status of 0 sets no bit, so it also yields an empty string.
        return string.Join(", ", details);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

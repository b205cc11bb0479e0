using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace PritaTia.Converters;

/// <summary>
/// Shortens a file path that is longer than the parameter (default 40 characters) by putting
/// "..." between its start and its file name.
/// </summary>
public class PathEllipsisConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var path = value as string ?? string.Empty;
        var maxLength = int.TryParse(parameter?.ToString(), out var max) ? max : 40;
        if (path.Length <= maxLength)
        {
            return path;
        }

        var fileName = Path.GetFileName(path);
        var headLength = Math.Max(0, maxLength - fileName.Length - 4);
        return path.Substring(0, Math.Min(headLength, path.Length)) + "..." + Path.DirectorySeparatorChar + fileName;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

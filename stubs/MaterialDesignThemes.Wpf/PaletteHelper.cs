// Stand-in for the MaterialDesignThemes.Wpf PaletteHelper and Theme: a light or dark base theme
// written into the application's brush resources.
using System.Windows;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf;

public enum BaseTheme { Light, Dark }

public class Theme
{
    public BaseTheme Base { get; private set; } = BaseTheme.Light;

    public void SetBaseTheme(BaseTheme baseTheme) => Base = baseTheme;
}

/// <summary>
/// With no current application, this stub gives a Light theme or does nothing, where
/// MaterialDesignThemes' PaletteHelper throws InvalidOperationException.
/// </summary>
public class PaletteHelper
{
    public Theme GetTheme()
    {
        var theme = new Theme();
        if (Application.Current?.Resources["MaterialDesignBaseTheme"] is BaseTheme current)
            theme.SetBaseTheme(current);
        return theme;
    }

    public void SetTheme(Theme theme)
    {
        var resources = Application.Current?.Resources;
        if (resources == null) return;
        var dark = theme.Base == BaseTheme.Dark;
        resources["MaterialDesignBaseTheme"] = theme.Base;
        resources["MaterialDesignPaper"] = new SolidColorBrush(dark ? Color.FromRgb(0x30, 0x30, 0x30) : Colors.White);
        resources["MaterialDesignBody"] = new SolidColorBrush(dark ? Colors.White : Color.FromRgb(0x1C, 0x1C, 0x1E));
    }
}

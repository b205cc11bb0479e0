using MaterialDesignThemes.Wpf;

namespace PritaTia
{
    /// <summary>
    /// Applies the colour mode the user saved (Settings.IsDarkTheme) to the application's palette
    /// before the first window opens.
    /// </summary>
    public static class ApplicationRuntimePreferences
    {
        public static void ApplyColorModePreference()
        {
            var paletteHelper = new PaletteHelper();
            var theme = paletteHelper.GetTheme();
            theme.SetBaseTheme(Properties.Settings.Default.IsDarkTheme ? BaseTheme.Dark : BaseTheme.Light);
            paletteHelper.SetTheme(theme);
        }
    }
}

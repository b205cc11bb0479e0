// Stand-in for the MaterialDesignThemes.Wpf PackIcon: draws the few icon kinds PritaTia names.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf;

public enum PackIconKind { Star, StarOutline }

public class PackIcon : Control
{
    public static readonly DependencyProperty KindProperty =
        DependencyProperty.Register(nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
            new FrameworkPropertyMetadata(PackIconKind.Star, (d, _) => ((PackIcon)d).UpdateData()));

    private static readonly DependencyPropertyKey DataPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(Data), typeof(Geometry), typeof(PackIcon), new PropertyMetadata(null));

    public static readonly DependencyProperty DataProperty = DataPropertyKey.DependencyProperty;

    private const string StarPath = "M12,17.27L18.18,21L16.54,13.97L22,9.24L14.81,8.62L12,2L9.19,8.62L2,9.24L7.45,13.97L5.82,21L12,17.27Z";

    static PackIcon()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(typeof(PackIcon)));
    }

    public PackIcon() => UpdateData();

    public PackIconKind Kind
    {
        get => (PackIconKind)GetValue(KindProperty);
        set => SetValue(KindProperty, value);
    }

    public Geometry? Data => (Geometry?)GetValue(DataProperty);

    /// <summary>
    /// This stub always draws the filled star and ignores Kind, so StarOutline looks like Star,
    /// unlike the library's outlined star.
    /// </summary>
    private void UpdateData() => SetValue(DataPropertyKey, Geometry.Parse(StarPath));

}

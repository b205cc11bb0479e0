// Stand-in for the Jalviza.Icons Icon control: draws the few icons PritaTia names, filled with Fill
// (else Foreground), IconSize pixels square.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.None)]

namespace Jalviza.Icons;

public enum MultiIcon { Circle, ShieldLock, UserHoodie }

public class Icon : Control
{
    public static readonly DependencyProperty MultiIconProperty =
        DependencyProperty.Register(nameof(MultiIcon), typeof(MultiIcon), typeof(Icon),
            new FrameworkPropertyMetadata(MultiIcon.Circle, (d, _) => ((Icon)d).Refresh()));

    public static readonly DependencyProperty FillProperty =
        DependencyProperty.Register(nameof(Fill), typeof(Brush), typeof(Icon),
            new FrameworkPropertyMetadata(null, (d, _) => ((Icon)d).Refresh()));

    public static readonly DependencyProperty IconSizeProperty =
        DependencyProperty.Register(nameof(IconSize), typeof(double), typeof(Icon),
            new FrameworkPropertyMetadata(24d, (d, _) => ((Icon)d).Refresh()));

    private static readonly Dictionary<MultiIcon, string> Glyphs = new()
    {
        [MultiIcon.Circle] = "M12,2A10,10 0 1,0 12,22A10,10 0 1,0 12,2Z",
        [MultiIcon.ShieldLock] = "M12,1L3,5V11C3,16.5 6.8,21.7 12,23C17.2,21.7 21,16.5 21,11V5L12,1M12,7A3,3 0 0,1 15,10V11H16V17H8V11H9V10A3,3 0 0,1 12,7M12,9A1,1 0 0,0 11,10V11H13V10A1,1 0 0,0 12,9Z",
        [MultiIcon.UserHoodie] = "M12,2A5,5 0 0,1 17,7A5,5 0 0,1 12,12A5,5 0 0,1 7,7A5,5 0 0,1 12,2M12,14C17.5,14 22,16.2 22,19V22H2V19C2,16.2 6.5,14 12,14Z",
    };

    private readonly Path _path = new() { Stretch = Stretch.Uniform };

    static Icon()
    {
        ForegroundProperty.OverrideMetadata(typeof(Icon), new FrameworkPropertyMetadata(Brushes.Black,
            FrameworkPropertyMetadataOptions.Inherits, (d, _) => ((Icon)d).Refresh()));
    }

    public Icon()
    {
        AddVisualChild(_path);
        Refresh();
    }

    public MultiIcon MultiIcon { get => (MultiIcon)GetValue(MultiIconProperty); set => SetValue(MultiIconProperty, value); }
    public Brush? Fill { get => (Brush?)GetValue(FillProperty); set => SetValue(FillProperty, value); }
    public double IconSize { get => (double)GetValue(IconSizeProperty); set => SetValue(IconSizeProperty, value); }

    protected override int VisualChildrenCount => 1;
    protected override Visual GetVisualChild(int index) => _path;

    protected override Size MeasureOverride(Size constraint)
    {
        _path.Measure(new Size(IconSize, IconSize));
        return new Size(IconSize, IconSize);
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        _path.Arrange(new Rect(0, 0, IconSize, IconSize));
        return arrangeBounds;
    }

    private void Refresh()
    {
        _path.Data = Geometry.Parse(Glyphs[MultiIcon]);
        _path.Fill = Fill ?? Foreground;
        _path.Width = _path.Height = IconSize;
        InvalidateMeasure();
    }
}

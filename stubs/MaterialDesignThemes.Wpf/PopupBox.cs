// Stand-in for the MaterialDesignThemes.Wpf PopupBox: a toggle that shows ToggleCheckedContent and
// opens its Content in a popup.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MaterialDesignThemes.Wpf;

public enum PopupBoxPlacementMode { BottomAndAlignLeftEdges }

public class PopupBox : ContentControl
{
    public static readonly DependencyProperty ToggleCheckedContentProperty =
        DependencyProperty.Register(nameof(ToggleCheckedContent), typeof(object), typeof(PopupBox));

    public static readonly DependencyProperty StaysOpenProperty =
        DependencyProperty.Register(nameof(StaysOpen), typeof(bool), typeof(PopupBox));

    public static readonly DependencyProperty PlacementModeProperty =
        DependencyProperty.Register(nameof(PlacementMode), typeof(PopupBoxPlacementMode), typeof(PopupBox));

    public static readonly DependencyProperty PopupAnimationProperty =
        DependencyProperty.Register(nameof(PopupAnimation), typeof(PopupAnimation), typeof(PopupBox));

    /// <summary>
    /// Setting IsPopupOpen only stores the value in this stub, which has no change callback. The
    /// MaterialDesignThemes PopupBox reacts to the change by opening or closing its popup and
    /// raising its Opened and Closed events.
    /// </summary>
    public static readonly DependencyProperty IsPopupOpenProperty =
        DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PopupBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    static PopupBox()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupBox), new FrameworkPropertyMetadata(typeof(PopupBox)));
    }

    public object? ToggleCheckedContent { get => GetValue(ToggleCheckedContentProperty); set => SetValue(ToggleCheckedContentProperty, value); }
    public bool StaysOpen { get => (bool)GetValue(StaysOpenProperty); set => SetValue(StaysOpenProperty, value); }
    public PopupBoxPlacementMode PlacementMode { get => (PopupBoxPlacementMode)GetValue(PlacementModeProperty); set => SetValue(PlacementModeProperty, value); }
    public PopupAnimation PopupAnimation { get => (PopupAnimation)GetValue(PopupAnimationProperty); set => SetValue(PopupAnimationProperty, value); }
    public bool IsPopupOpen { get => (bool)GetValue(IsPopupOpenProperty); set => SetValue(IsPopupOpenProperty, value); }
}

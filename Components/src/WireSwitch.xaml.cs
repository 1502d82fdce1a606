/*
 * A WPF user control that draws a wire switch and toggles it open or closed on a left click. A
 * click on the switching area flips SwitchedOn. Its change callback then swaps the switchWire
 * element's RenderTransform between two prebuilt rotations. Separate dependency properties rotate
 * the whole control upright and recolour the wire when IsEnabled changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Components
{
    public partial class WireSwitch : UserControl
    {
        /// <summary>
        /// Both groups are built once in the constructor and reused on every toggle, so toggling
        /// allocates nothing new.
        /// </summary>
        private TransformGroup switchedOn;
        private TransformGroup switchedOff;

        #region Constructor

        public WireSwitch()
        {
            InitializeComponent();

            // Swith open.
            switchedOff = new TransformGroup();
            // The open switch tilts the wire by -30 degrees, that is 30 degrees counterclockwise
            // about its RenderTransformOrigin.
            switchedOff.Children.Add(new RotateTransform(-30));

            // Switch closed.
            switchedOn = new TransformGroup();
            // A zero rotation lays the wire flat for the closed state, and assigning it replaces
            // the open rotation.
            switchedOn.Children.Add(new RotateTransform(0));
        }
        #endregion Constructor

    #region WireWidth

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public double WireWidth
        {
            get { return (double)GetValue(WireWidthDP); }
            set { SetValue(WireWidthDP, value); }
        }
        // Dependency Property
        public static readonly DependencyProperty WireWidthDP =
            DependencyProperty.Register(
                "WireWidth",
                typeof(double),
                typeof(WireSwitch),
                new FrameworkPropertyMetadata((double)(1))
                        );
        #endregion WireWidth

    #region SwitchedOn

        /// <summary>
        /// Defaults to true, but the callback runs only when the value changes, so the wire starts
        /// with whatever transform the markup gives it until the first change.
        /// </summary>
        public bool SwitchedOn
        {
            get { return (bool)GetValue(SwitchedOnDP); }
            set { SetValue(SwitchedOnDP, value); }
        }
        // Dependency Property
        public static readonly DependencyProperty SwitchedOnDP =
            DependencyProperty.Register(
                "SwitchedOn",
                typeof(bool),
                typeof(WireSwitch),
                new FrameworkPropertyMetadata((bool)(true), new PropertyChangedCallback(On_SwitchedOn_Changed))
                        );

        // This is a static controller callback.  It will be registered via the fourth argument
        // of the dependency property, and called whenever the dp is changed.
        private static void On_SwitchedOn_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            // The cast holds because this callback is registered only for WireSwitch.
            WireSwitch ws = (WireSwitch)d;

            if ((bool)args.NewValue)
            {
                ws.switchWire.RenderTransform = ws.switchedOn;
            }
            else
            {
                ws.switchWire.RenderTransform = ws.switchedOff;
            }
        }
        #endregion SwitchOn
    #region SwitchingArea

        public Thickness SwitchingAreaOverlap
        {
            get { return (Thickness)GetValue(SwitchingAreaOverlapDP); }
            set { SetValue(SwitchingAreaOverlapDP, value); }
        }
        // Dependency Property
        public static readonly DependencyProperty SwitchingAreaOverlapDP =
            DependencyProperty.Register(
                "SwitchingAreaOverlap",
                typeof(Thickness),
                typeof(WireSwitch),
                new FrameworkPropertyMetadata()
                        );

        /// <summary>
        /// Moves keyboard focus to the control, then inverts SwitchedOn. The property change fires
        /// On_SwitchedOn_Changed, which applies the matching rotation.
        /// </summary>
        private void switchingArea_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Focus();
            // A true value becomes false (open, -30 degrees), and false becomes true (closed, 0
            // degrees).
            if (SwitchedOn) 
            { 
                SwitchedOn = false;
            }
            else
            {
                SwitchedOn = true;
            }

        }

        #endregion SwitchingArea

    #region VerticalSwitchOrientation

        public bool VerticalSwitchOrientation
        {
            get { return (bool)GetValue(VerticalSwitchOrientationDP); }
            set { SetValue(VerticalSwitchOrientationDP, value); }
        }

        // Dependency Property
        public static readonly DependencyProperty VerticalSwitchOrientationDP =
            DependencyProperty.Register(
                "VerticalSwitchOrientation",
                typeof(bool),
                typeof(WireSwitch),
                new FrameworkPropertyMetadata((bool)(false), new PropertyChangedCallback(On_VerticalSwitchOrientation_Changed))
                        );

        // This is a static controller callback.  It will be registered via the fourth argument
        // of the dependency property, and called whenever the dp is changed.
        private static void On_VerticalSwitchOrientation_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            // The cast holds because this callback is registered only for WireSwitch.
            WireSwitch ws = (WireSwitch)d;

            if ((bool)args.NewValue)
            {
                // This rotates the whole control rather than the wire, turning a horizontal layout
                // upright. Assigning a new transform replaces any RenderTransform already set on
                // the control.
                ws.RenderTransform = new RotateTransform(-90);
            }
            else
            {
                ws.RenderTransform = new RotateTransform(0);
            }
        }
        #endregion VerticalSwitchOrientation

    #region IsEnabledProperty


        /// <summary>
        /// Backed by a property registered on WireSwitch itself, so its change callback below
        /// recolours the wire.
        /// </summary>
        public bool IsEnabled
        {
            get 
            { 
                return (bool)GetValue(IsEnabledProperty); 
            }
            set 
            { 
                SetValue(IsEnabledProperty, value); 
            }
        }

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register(
                "IsEnabled",
                typeof(bool),
                typeof(WireSwitch),
                new PropertyMetadata(true, new PropertyChangedCallback(On_IsEnabled_Changed))
                        );

        // This is a static controller callback.  It will be registered via the fourth argument
        // of the dependency property, and called whenever the dp is changed.
        private static void On_IsEnabled_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            // The cast holds because this callback is registered only for WireSwitch.
            WireSwitch ws = (WireSwitch)d;

            // The property already holds the new value when the callback runs, so reading
            // IsEnabled gives the same result as args.NewValue. Enabled draws the wire blue, and
            // disabled draws it black.
            if (ws.IsEnabled)
            {
                ws.switchWire.Stroke = Brushes.Blue;
            }
            else
            {
                ws.switchWire.Stroke = Brushes.Black;
            }

        }
        #endregion IsEnabledProperty
    }
}

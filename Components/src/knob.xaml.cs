/*
 * Implements a WPF knob control that shows a number within Minimum..Maximum as a rotated marker
 * and as formatted text with a metric prefix. initiateKnob runs once on Loaded, and again whenever
 * Minimum, Maximum or MajorTicksCount change after that. It derives the minor tick spacing, the
 * display precision, the tick rectangles, the tick labels and a padding width. Arrow, page and
 * wheel input go through SnapToBetterPrecision or SnapValueToNearestTick, and typed input goes
 * through labelValue_KeyDown; each of these sets Value, whose callback redraws the marker and the
 * text. The snapping methods leave addedPrecision behind for formatValue to read, so the text
 * shows the digit that was just stepped.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Globalization;

namespace Components
{
	/// <summary>
	/// Knob UserControl
	/// </summary>
	public partial class Knob : UserControl
	{
        // Static (Options) Dependency Properties
        public static readonly DependencyProperty MinimumDP = DependencyProperty.Register("Minimum", typeof(double), typeof(Knob), new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(On_Minimum_Maximum_MajorTicksCount_Changed)));
        public static readonly DependencyProperty MaximumDP = DependencyProperty.Register("Maximum", typeof(double), typeof(Knob), new FrameworkPropertyMetadata((double)10, new PropertyChangedCallback(On_Minimum_Maximum_MajorTicksCount_Changed)));
        /// <summary>
        /// With the defaults (0..10, 11 major ticks), initiateKnob gets tickSize = 10 / (10 * 5) =
        /// 0.2 and PrecisionWeight = -2, so values show two decimals.
        /// </summary>
        public static readonly DependencyProperty MajorTicksCountDP = DependencyProperty.Register("MajorTicksCount", typeof(int), typeof(Knob), new FrameworkPropertyMetadata((int)11, new PropertyChangedCallback(On_Minimum_Maximum_MajorTicksCount_Changed)));
        /// <summary>
        /// The default NaN makes formatValue return "NaN" and UpdateMarker leave the marker
        /// unrotated.
        /// </summary>
        public static readonly DependencyProperty ValueDP = DependencyProperty.Register("Value", typeof(double), typeof(Knob), new FrameworkPropertyMetadata((double)double.NaN, new PropertyChangedCallback(On_Value_Changed)));
        public static readonly DependencyProperty InnerTextBoxIsReadOnlyDP = DependencyProperty.Register("InnerTextBoxIsReadOnly", typeof(bool), typeof(Knob), new FrameworkPropertyMetadata((bool)false, new PropertyChangedCallback(On_InnerTextBoxIsReadOnly_Changed)));
        public static readonly DependencyProperty SnapToTickDP = DependencyProperty.Register("SnapToTick", typeof(bool), typeof(Knob), new FrameworkPropertyMetadata((bool)false));
        public static readonly DependencyProperty SnapToMajorTickDP = DependencyProperty.Register("SnapToMajorTick", typeof(bool), typeof(Knob), new FrameworkPropertyMetadata((bool)false));
        /// <summary>
        /// formatValue compares this with string.Empty to decide whether a unit follows the prefix.
        /// </summary>
        public static readonly DependencyProperty SiUnitDP = DependencyProperty.Register("SiUnit", typeof(string), typeof(Knob), new FrameworkPropertyMetadata(string.Empty));
        public static readonly DependencyProperty ToolTipModeDP = DependencyProperty.Register("ToolTipMode", typeof(bool), typeof(Knob), new FrameworkPropertyMetadata(true, On_ToolTipMode_Changed));
        /// <summary>
        /// The collection is replaced as a whole by fillTicksAndLabelsCollections and
        /// updateMinAndMaxEffectively rather than edited in place, so a change of the property is
        /// raised each time.
        /// </summary>
        public static readonly DependencyProperty LabelCollectionDP = DependencyProperty.Register("LabelCollection", typeof(ObservableCollection<string>), typeof(Knob), new FrameworkPropertyMetadata(new ObservableCollection<string>()));
        /// <summary>
        /// Set to true only for the duration of a key or wheel handler, so anything observing Value
        /// can tell a knob-driven change from one set elsewhere.
        /// </summary>
        public static readonly DependencyProperty ValueSettedByMouseOrArrowsOnKnobDP = DependencyProperty.Register("ValueSettedByMouseOrArrowsOnKnob", typeof(bool), typeof(Knob), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Power of ten of the last digit shown, e.g. -2 means hundredths; computed by initiateKnob
        /// and used as the rounding grid by formatValue and the snapping methods.
        /// </summary>
        public static readonly DependencyProperty PrecisionWeightDP = DependencyProperty.Register("PrecisionWeight", typeof(int), typeof(Knob), new FrameworkPropertyMetadata(0));
		
        // Private Dependency Properties
        private static readonly DependencyProperty MajorTickCollectionDP = DependencyProperty.Register("MajorTickCollection", typeof(Collection<Rectangle>), typeof(Knob), new FrameworkPropertyMetadata(new Collection<Rectangle>()));
        /// <summary>
        /// Both tick collections are rebuilt with fresh Rectangle instances on every initiateKnob
        /// call.
        /// </summary>
        private static readonly DependencyProperty MinorTickCollectionDP = DependencyProperty.Register("MinorTickCollection", typeof(Collection<Rectangle>), typeof(Knob), new FrameworkPropertyMetadata(new Collection<Rectangle>()));

        /// <summary>
        /// Used both to find the fractional part in number strings and as a sentinel meaning "no
        /// metric prefix" in determineMetricPrefix.
        /// </summary>
        private readonly char decimalSeparator;
        private readonly string thousandsSeparator;
        /// <summary>
        /// Each typed or pasted character must be one of these, so a minus sign or group separator
        /// cannot be entered into the text box.
        /// </summary>
        private string[] possibleTextInput = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator };
        /// <summary>
        /// Starts true so property values applied before Loaded do not each trigger initiateKnob;
        /// UserControl_Loaded clears it, and SetMinAndMax and updateMinAndMaxEffectively raise it
        /// briefly to batch their changes.
        /// </summary>
        private bool SwitchOf_Minimum_Maximum_MajorTicksCount_Callback = true;
        /// <summary>
        /// When true, a tick label for a value exactly equal to Minimum is shown unrounded.
        /// </summary>
        private bool increaseMinimumPrecision = true;
        /// <summary>
        /// Extra digits beyond PrecisionWeight (0, 1 or 2 from the Shift/Ctrl steps, or more from
        /// tick snapping); formatValue subtracts it from PrecisionWeight so the displayed text
        /// shows the finer digit.
        /// </summary>
        internal int addedPrecision;
        /// <summary>
        /// Number of decades by which the larger bound exceeds the span, floored at 0; above 2
        /// formatValue moves the unit to a new line.
        /// </summary>
        private int staticAddition;
        /// <summary>
        /// Spacing of minor ticks; a major interval is five of these.
        /// </summary>
        private double tickSize;
        private int tickWeight;
        /// <summary>
        /// Power of ten of the last significant digit of tickSize, e.g. 0.2 gives -1.
        /// </summary>
        private int tickPrecisionWeight;
        /// <summary>
        /// Copy of PrecisionWeight taken at initiateKnob, so labels keep that precision even if
        /// PrecisionWeight is later changed.
        /// </summary>
        public int majorTickLabelsPrecisionWeight;
        /// <summary>
        /// Width that formatValue left-pads to; 0 turns padding off, which initiateKnob relies on
        /// while measuring.
        /// </summary>
        private int maxValueStringLength;

		/// <summary>
		/// constructor
		/// </summary>
		public Knob(){
			// Only the first character is kept, because the formatting code searches for and
			// replaces a single char.
			this.decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
			this.thousandsSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
			InitializeComponent();
		}

        /// <summary>
        /// Builds the knob first, then enables the property callbacks; from here on, each change to
        /// Minimum, Maximum or MajorTicksCount rebuilds immediately.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            initiateKnob();
            SwitchOf_Minimum_Maximum_MajorTicksCount_Callback = false;
        }

        [System.ComponentModel.Category("Obnotra")] public double Minimum
        {
            get { return (double)GetValue(MinimumDP); }
            set { SetValue(MinimumDP, value); }
        }

        [System.ComponentModel.Category("Obnotra")] public double Maximum
        {
            get { return (double)GetValue(MaximumDP); }
            set { SetValue(MaximumDP, value); }
        }

        [System.ComponentModel.Category("Obnotra")] public int MajorTicksCount
        {
            get { return (int)GetValue(MajorTicksCountDP); }
            set { SetValue(MajorTicksCountDP, value); }
        }

        private static void On_Minimum_Maximum_MajorTicksCount_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            // Skipped while the flag is raised, which is how batched range updates avoid
            // rebuilding after each assignment.
            Knob knob = (Knob)d; if (knob.SwitchOf_Minimum_Maximum_MajorTicksCount_Callback) { return; }
            knob.initiateKnob();
        }

        /// <summary>
        /// Nothing in this property clamps a directly set value; only typed input and the snapping
        /// methods keep it inside Minimum..Maximum.
        /// </summary>
        [System.ComponentModel.Category("Obnotra")] public double Value
        {
            get { return (double)GetValue(ValueDP); }
            set { SetValue(ValueDP, value); }
        }

        private static void On_Value_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            Knob knob = (Knob)d;
            // formatValue reads addedPrecision, which the snapping method that produced this value
            // has already stored, so the text matches the step size.
            knob.UpdateMarker();
            knob.labelValue.Text = knob.formatValue(knob.Value);
        }

        [System.ComponentModel.Category("Obnotra")] public bool InnerTextBoxIsReadOnly
        {
            get { return (bool)GetValue(InnerTextBoxIsReadOnlyDP); }
            set { SetValue(InnerTextBoxIsReadOnlyDP, value); }
        }

        private static void On_InnerTextBoxIsReadOnly_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            Knob knob = (Knob)d;
            // When read-only, the text box is made non-focusable with a hand cursor, so clicks on
            // it reach the knob instead of starting an edit.
            if (knob.InnerTextBoxIsReadOnly)
            {
                knob.labelValue.Cursor = Cursors.Hand;
                knob.labelValue.Focusable = false;
            }
            else
            {
                knob.labelValue.Cursor = Cursors.IBeam;
                knob.labelValue.Focusable = true;
            }
        }

        [System.ComponentModel.Category("Obnotra")] public bool SnapToTick
        {
            get { return (bool)GetValue(SnapToTickDP); }
            set { SetValue(SnapToTickDP, value); }
        }

        [System.ComponentModel.Category("Obnotra")] public bool SnapToMajorTick
        {
            get { return (bool)GetValue(SnapToMajorTickDP); }
            set { SetValue(SnapToMajorTickDP, value); }
        }

        [System.ComponentModel.Category("Obnotra")] public string SiUnit
        {
            get { return (string)GetValue(SiUnitDP); }
            set { SetValue(SiUnitDP, value); }
        }

        [System.ComponentModel.Category("Obnotra")] public bool ToolTipMode
        {
            get { return (bool)GetValue(ToolTipModeDP); }
            set { SetValue(ToolTipModeDP, value); }
        }

        private static void On_ToolTipMode_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            Knob knob = (Knob)d;
            // The callback runs only when the value changes, setting or clearing the hint on
            // ellipse3.
            if (knob.ToolTipMode)
            {
                knob.ellipse3.ToolTip = "Use keys Up/Down or mouse wheel to better manipulation. For bigger precision Use Ctrl or Shift keys.\nTo snap value to nearest major/minor Knob's titcks use PageUp/PageDown or Left/Right keys.";
            }
            else { knob.ellipse3.ToolTip = null; }
        }

        [System.ComponentModel.Category("Obnotra")] public ObservableCollection<String> LabelCollection
        {
            get { return (ObservableCollection<String>)GetValue(LabelCollectionDP); }
            set { SetValue(LabelCollectionDP, value); }
        }

        [System.ComponentModel.Category("Obnotra")] public bool ValueSettedByMouseOrArrowsOnKnob
        {
            get { return (bool)GetValue(ValueSettedByMouseOrArrowsOnKnobDP); }
            set { SetValue(ValueSettedByMouseOrArrowsOnKnobDP, value); }
        }

        [System.ComponentModel.Category("Obnotra")] public int PrecisionWeight
        {
            get { return (int)GetValue(PrecisionWeightDP); }
            set { SetValue(PrecisionWeightDP, value); }
        }

        private Collection<Rectangle> MajorTickCollection
        {
            get { return (Collection<Rectangle>)GetValue(MajorTickCollectionDP); }
            set { SetValue(MajorTickCollectionDP, value); }
        }

        private Collection<Rectangle> MinorTickCollection
        {
            get { return (Collection<Rectangle>)GetValue(MinorTickCollectionDP); }
            set { SetValue(MinorTickCollectionDP, value); }
        }

        #region private callbacks

        #region scroll and key callbacks

        private void Knob_KeyDown(object sender, KeyEventArgs e)
        {
            // Marked handled up front so arrow and page keys do not also move keyboard focus; the
            // final else restores it for keys the knob does not use.
            e.Handled = true;
			ValueSettedByMouseOrArrowsOnKnob = true;
			// Shift is tested before Ctrl, so Shift+Ctrl steps at the two-digit precision.
			if (e.Key == Key.Up && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
			{
				// Shift steps by the second extra digit, e.g. with PrecisionWeight -2 the step is
				// 0.0001.
				Value = SnapToBetterPrecision(Value, true, 2);
			}
			else if (e.Key == Key.Down && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
			{
				Value = SnapToBetterPrecision(Value, false, 2);
			}
			else if (e.Key == Key.Up && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
			{
				Value = SnapToBetterPrecision(Value, true, 1);
			}
			else if (e.Key == Key.Down && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
			{
				Value = SnapToBetterPrecision(Value, false, 1);
			}
			else if (e.Key == Key.Up) { Value = SnapToBetterPrecision(Value, true, 0); }
			else if (e.Key == Key.Down) { Value = SnapToBetterPrecision(Value, false, 0); }
			else if (e.Key == Key.Left) { Value = SnapValueToNearestTick(Value, false, false); }
			else if (e.Key == Key.Right) { Value = SnapValueToNearestTick(Value, true, false); }
			else if (e.Key == Key.PageUp) { Value = SnapValueToNearestTick(Value, true, true); }
            else if (e.Key == Key.PageDown) { Value = SnapValueToNearestTick(Value, false, true); }
            else { e.Handled = false; }
			ValueSettedByMouseOrArrowsOnKnob = false;
		}

        private void KnobCircle_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // IsFocused is the UserControl's own focus, which UserControl_MouseDown gives it, so
            // the wheel only acts after the knob has been clicked.
            if (!IsFocused) { return; }
			ValueSettedByMouseOrArrowsOnKnob = true;
			if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
			{
				if (e.Delta > 0) { Value = SnapToBetterPrecision(Value, true, 2); }
				else if (e.Delta < 0) { Value = SnapToBetterPrecision(Value, false, 2); }
			}
			else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				if (e.Delta > 0) { Value = SnapToBetterPrecision(Value, true, 1); }
				else if (e.Delta < 0) { Value = SnapToBetterPrecision(Value, false, 1); }
			}
			else
			{
				if (e.Delta > 0) { Value = SnapToBetterPrecision(Value, true, 0); }
				else if (e.Delta < 0) { Value = SnapToBetterPrecision(Value, false, 0); }
			}
			ValueSettedByMouseOrArrowsOnKnob = false;
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Focus();
        }

        #endregion =================================

        #region labelValue callbacks
        
        private void labelValue_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A single click on a text box that is not already being edited makes it
            // non-focusable, so the click focuses the knob; only a double-click enters edit mode.
            if (!labelValue.IsFocused) { labelValue.Focusable = false; }
        }

        private void labelValue_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Editing is entered only when InnerTextBoxIsReadOnly is false; the box is made
            // focusable again before Focus() so the focus request can succeed.
            if (!InnerTextBoxIsReadOnly)
            {
                labelValue.Focusable = true;
                labelValue.Focus();
            }
        }

        private void labelValue_GotFocus(object sender, RoutedEventArgs e)
        {
			labelValue.Background = Brushes.LightGray;
			// Fixes the minimum width to the current rendered width before the text is cleared, so
			// the box does not shrink to nothing while the user types.
			labelValue.MinWidth = ((TextBox)sender).ActualWidth;
            labelValue.Text = "";
        }

        private void labelValue_LostFocus(object sender, RoutedEventArgs e)
        {
            labelValue.Background = Brushes.Transparent;
            // Width NaN returns the box to automatic sizing; the formatted value then replaces
            // whatever was typed or left unconfirmed.
            labelValue.Width = double.NaN;
            labelValue.Text = formatValue(Value);
        }

        private void labelValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double providedValue;
                // The text is parsed with the current culture and NumberStyles.Any, and accepted
                // only inside Minimum..Maximum; otherwise the box keeps focus and the typed text
                // stays for correction.
                if (double.TryParse(labelValue.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out providedValue) && providedValue >= Minimum && providedValue <= Maximum)
                {
                    Value = providedValue;
                    // Moving focus to the knob fires labelValue_LostFocus, which re-renders the
                    // new value in display format.
                    Focus();
                }
            }
            else if (e.Key == Key.Escape)
            {
                // Escape leaves Value unchanged; losing focus restores the formatted text.
                Focus();
            }
        }

        private void labelValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each text composition is compared as a whole string against the allowed entries.
            if (Array.IndexOf(possibleTextInput, e.Text) == -1)
            {
                e.Handled = true;
            }
        }

        private void labelValue_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            var pasteData = e.DataObject.GetData(typeof(String)) as String;
            // A single disallowed character cancels the entire paste rather than filtering it.
            foreach (char c in pasteData)
            {
                if (Array.IndexOf(possibleTextInput, c.ToString()) == -1)
                {
                    e.CancelCommand();
                    break;
                }
            }
        }

        #endregion =================================

        #endregion =================================
        
        #region public methots

        /// <summary>
        /// updates marker rotation based on Value
        /// </summary>
        public void UpdateMarker()
        {
            // Maps the range onto a 273-degree arc centred on upright: Minimum gives -136.5,
            // Maximum +136.5, and for 0..10 a value of 5 gives 5 / (10 / 273) - 136.5 = 0.
            if (Value.Equals(double.NaN)) { gridMarker.RenderTransform = new RotateTransform(0); }
            else { gridMarker.RenderTransform = new RotateTransform((Value - Minimum) / ((Maximum - Minimum) / 273) - 136.5); }
        }

        /// <summary>
        /// changes Minimum and Maximum based on provided minimum and maximum
        /// </summary>
        /// <param name="minimum">the desired minimum</param>
        /// <param name="maximum">the desired maximum</param>
        public void SetMinAndMax(double minimum, double maximum)
        {
            // A NaN bound leaves both limits unchanged.
            if (minimum.Equals(double.NaN) || maximum.Equals(double.NaN)) { return; }
            // Order is chosen so the first assignment, made with callbacks suppressed, cannot
            // leave Minimum above Maximum, and the second assignment triggers exactly one
            // initiateKnob with both new values.
            if (Maximum < minimum)
            {
                SwitchOf_Minimum_Maximum_MajorTicksCount_Callback = true;
                Maximum = maximum;
                SwitchOf_Minimum_Maximum_MajorTicksCount_Callback = false;
                Minimum = minimum;
            }
            else
            {
                SwitchOf_Minimum_Maximum_MajorTicksCount_Callback = true;
                Minimum = minimum;
                SwitchOf_Minimum_Maximum_MajorTicksCount_Callback = false;
                Maximum = maximum;
            }
        }

        #endregion =================================

        #region private methods

        private void initiateKnob()
        {
            // Equal bounds pass this check; only an inverted range throws.
            if (Minimum > Maximum) { throw new Exception("Maximum is not bigger than Minimum"); }
            tickSize = (Maximum - Minimum) / ((MajorTicksCount - 1) * 5);
            // Rounds to about four significant digits so float noise does not reach the tick grid,
            // e.g. (0.3 - 0.1) / 50 = 0.004000000000000001 uses weight round(-2.4) - 3 = -5 and
            // becomes 0.004.
            tickSize = roundValue(tickSize, (int)Math.Round(Math.Log10(tickSize), MidpointRounding.AwayFromZero) - 3);
            tickWeight = (int)Math.Round(Math.Log10(tickSize), MidpointRounding.AwayFromZero);
            tickPrecisionWeight = determineWeightOfMostPreciseDigit(tickSize);
            addedPrecision = 0;
            double w;
            // w is the decade of the larger-magnitude bound; a zero bound gives -Infinity, which
            // is treated as 0.
            if (Math.Abs(Maximum) > Math.Abs(Minimum)) { w = Math.Log10(Math.Abs(Maximum)); }
            else { w = Math.Log10(Math.Abs(Minimum)); }
            if (w == double.NegativeInfinity) { w = 0; }
            double d = Math.Log10(Maximum - Minimum);
            if (d == double.NegativeInfinity) { d = 0; }
            // x counts how many decades the magnitude exceeds the span, e.g. 1000..1010: w =
            // 3.004, d = 1, x = 2, staticAddition = 2.
            double x = Math.Floor(w - d);
            if (x < 0) { x = 0; }
            staticAddition = (int)x;
            // Shows about three digits below the leading digit of the larger bound after removing
            // the decades in x; for 1000..1010 this is round(3.004 - 2 - 3) = -2, so values show
            // hundredths.
            PrecisionWeight = (int)Math.Round(w - x - 3, MidpointRounding.AwayFromZero);
            majorTickLabelsPrecisionWeight = PrecisionWeight;
            fillTicksAndLabelsCollections();
            // Reset before measuring so the sample strings are not themselves padded; for 0..10
            // the widest of 0, 2.5, 5, 7.5 and 10 is "10.00" plus two spaces, giving 7.
            this.maxValueStringLength = 0;
            int maxValueStringLength = formatValue(Minimum).Length;
            for (int i = 1; i <= 4; i++)
            {
                int a = formatValue(Minimum + ((Maximum - Minimum) / 4) * i).Length;
                if (a > maxValueStringLength) { maxValueStringLength = a; }
            }
            this.maxValueStringLength = maxValueStringLength;
        }

        /// <summary>
        /// Labels go at MajorTicksCount evenly spaced points from Minimum to Maximum; the tick
        /// rectangles are bound to the control's ActualHeight and ActualWidth through
        /// ConvertByParameter with the given factors, so they follow the control's size.
        /// </summary>
        private void fillTicksAndLabelsCollections()
        {
            ObservableCollection<String> localLabelCollection = new ObservableCollection<String>();
            for (int i = 0; i < MajorTicksCount; i++)
            {
                localLabelCollection.Add(formatMajorTickLabels(Minimum + ((Maximum - Minimum) * i / (MajorTicksCount - 1))));
            }
            LabelCollection = localLabelCollection;

            Collection<Rectangle> majorTickCollection = new Collection<Rectangle>();
            for (int i = 0; i < MajorTicksCount; i++)
            {
                Rectangle newRectangle = new Rectangle();
                newRectangle.Fill = new SolidColorBrush(Colors.Red);
                newRectangle.SetBinding(Rectangle.HeightProperty, new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("ActualHeight"),
                    Converter = new ConvertByParameter(),
                    ConverterParameter = (double)0.05
                });
                newRectangle.SetBinding(Rectangle.WidthProperty, new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("ActualWidth"),
                    Converter = new ConvertByParameter(),
                    ConverterParameter = (double)0.01
                });
                majorTickCollection.Add(newRectangle);
            }
            MajorTickCollection = majorTickCollection;

            Collection<Rectangle> minorTickCollection = new Collection<Rectangle>();
            // Creates five minor rectangles for each major tick.
            for (int i = 0; i < MajorTicksCount * 5; i++)
            {
                Rectangle newRectangle = new Rectangle();
                newRectangle.Fill = new SolidColorBrush(Colors.Black);
                newRectangle.SetBinding(Rectangle.HeightProperty, new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("ActualHeight"),
                    Converter = new ConvertByParameter(),
                    ConverterParameter = (double)0.025
                });
                newRectangle.SetBinding(Rectangle.WidthProperty, new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("ActualWidth"),
                    Converter = new ConvertByParameter(),
                    ConverterParameter = (double)0.004
                });
                minorTickCollection.Add(newRectangle);
            }
            MinorTickCollection = minorTickCollection;
        }

		private string formatMajorTickLabels(double value)
		{
			if (Name == "knobFine")
			{
				value = value++;
				value = value--;
			}
			// Ak je teoreticky hodnota na lavej krajnej hranici, nezaokruhlujeme ju ale prekopirujeme ako taku
			if (value == Minimum && increaseMinimumPrecision)
			{
				value = Minimum;
			}
			else
			{
				value = roundValue(value, majorTickLabelsPrecisionWeight);
			}
			// Labels use majorTickLabelsPrecisionWeight rather than PrecisionWeight, so snapping
			// steps that change addedPrecision do not affect them.
			char metricPrefix;
			double metricPrefixMultiplier;
			int precisionWeightMultiplied;
			determineMetricPrefix(value, out metricPrefix, out metricPrefixMultiplier, out precisionWeightMultiplied);
			value = value * metricPrefixMultiplier;
			string valueString = value.ToString();
			int occupationDelta = 0;
			// occupationDelta is the string length that yields exactly the required fractional
			// digits, and PadRight adds trailing zeros up to it.
			if (valueString.Contains(decimalSeparator.ToString()))
			{
				occupationDelta = valueString.IndexOf(decimalSeparator) + 1 -
					majorTickLabelsPrecisionWeight - (int)Math.Log10(metricPrefixMultiplier);
			}
			else
			{
				// A whole number gets a separator and zero padding only when the label precision
				// and the prefix scale have opposite signs and the value is not zero.
				if (majorTickLabelsPrecisionWeight * (int)Math.Log10(metricPrefixMultiplier) < 0)
				{
					if (value != 0)
					{
						valueString += decimalSeparator;
						occupationDelta = valueString.IndexOf(decimalSeparator) + 1 -
							majorTickLabelsPrecisionWeight - (int)Math.Log10(metricPrefixMultiplier);
					}
				}
			}
			if (occupationDelta > 0) { valueString = valueString.PadRight(occupationDelta, '0'); }
			// With a prefix the decimal separator is replaced by the prefix letter, so a
			// fractional kilo value reads as digits around 'k'; without a prefix the replacement
			// changes nothing.
			if (valueString.Contains(decimalSeparator.ToString()))
			{
				valueString = valueString.Replace(decimalSeparator, metricPrefix);
			}
			else
			{
				// A whole-number label gets the prefix letter appended, unless the prefix is the
				// no-prefix sentinel.
				if (metricPrefix != decimalSeparator) { valueString += metricPrefix; }
			}
			return valueString;
		}

        private string formatValue(double value)
		{
            if (value.Equals(double.NaN))
            {
                return double.NaN.ToString(CultureInfo.InvariantCulture);
            }
            // Urceni prefixu jednotky a multiplichri podle rozsahu hodnot 
            char metricPrefix;
            double metricPrefixMultiplier;
            int precisionWeightMultiplied;
            // occupation is the number of fractional digits wanted in prefixed units; e.g.
            // PrecisionWeight -2 and value 0.5 give prefix 'm' and occupation 1, so the text is
            // "500 m".
            determineMetricPrefix(value, out metricPrefix, out metricPrefixMultiplier, out precisionWeightMultiplied);
            int occupation = precisionWeightMultiplied - addedPrecision;
            // Aby sme nepodhodnotili zaokruhlenim na precisionWeight pri dosiahnuti minima
            if (value != Minimum)
            {
                // Rounds to the display precision including any added digits from the last
                // snapping step.
                value = roundValue(value, PrecisionWeight - addedPrecision);
            }
            value = value * metricPrefixMultiplier;
            string valueString = value.ToString();
            int occupationDelta = 0;
            // With '.' as the separator and occupation -2, 2.5 gives occupationDelta = 2 - (-2) =
            // 4 and pads to "2.50".
            if (valueString.Contains(decimalSeparator.ToString()))
            {
                occupationDelta = valueString.IndexOf(decimalSeparator) + 1 - occupation;
            }
            else
            {
                // A whole non-zero value still gets a separator and zeros when decimals are
                // expected, e.g. 5 becomes "5.00"; zero stays "0".
                if (occupation < 0 && value != 0)
                {
                    valueString += decimalSeparator;
                    occupationDelta = valueString.IndexOf(decimalSeparator) + 1 - occupation;
                }
            }
            if (occupationDelta > 0) { valueString = valueString.PadRight(occupationDelta, '0'); }
            valueString = addThousandSeparators(valueString);
			if (SiUnit == string.Empty)
			{
				// When the prefix is the sentinel, two spaces take the place of " k", so prefixed
				// and unprefixed texts keep the same width.
				if (metricPrefix == decimalSeparator) { valueString += "  "; }
				else { valueString += " " + metricPrefix; }
			}
			else
			{
				if (metricPrefix == decimalSeparator)
				{
                    // With more than two extra decades the text is long, so the unit is placed on
                    // its own line.
                    valueString += "  " + (staticAddition > 2 ? Environment.NewLine : "") + SiUnit;
                }
				else { valueString += " " + metricPrefix + (staticAddition > 2 ? Environment.NewLine : "") + SiUnit; }
			}
            // Left-padding to the width measured in initiateKnob keeps the digits from shifting as
            // the value changes.
            if (maxValueStringLength != 0 && valueString.Length < maxValueStringLength) { valueString = valueString.PadLeft(maxValueStringLength, ' '); }
            return valueString;
        }

        private double SnapToBetterPrecision(double value, bool snapUp, int addedPrecision)
        {
            // Stored in the field so formatValue, called from the Value callback, shows the same
            // finer digit.
            this.addedPrecision = addedPrecision;
            double multiplier = Math.Pow(10, PrecisionWeight - addedPrecision);
            // Snaps to the finer grid first and then moves one unit, e.g. PrecisionWeight -2,
            // addedPrecision 1, value 3.14159: round to 3.142, step up to 3.143.
            value = roundValue(value, PrecisionWeight - addedPrecision);
            if (snapUp)
            {
                // Results at or past either bound are clamped to that bound.
                if (value + multiplier >= Maximum) { return Maximum; }
                else { return value + multiplier; }
            }
            else
            {
                if (value - multiplier <= Minimum) { return Minimum; }
                else { return value - multiplier; }
            }
        }

        private double SnapValueToNearestTick(double value, bool snapUp, bool useMajorTicks)
        {
			addedPrecision = 0;
            double SnapMultiplier;
            if (useMajorTicks) { SnapMultiplier = tickSize * 5; } else { SnapMultiplier = tickSize; }
            // If ticks are finer than the display precision, extra digits are added so the tick
            // value is visible, e.g. PrecisionWeight -2 and tickPrecisionWeight -3 give
            // addedPrecision 1.
            if (tickPrecisionWeight < PrecisionWeight - addedPrecision)
            {
                addedPrecision = (int)(PrecisionWeight - tickPrecisionWeight);
            }
            value = roundValue(value, PrecisionWeight - addedPrecision);
            // The grid origin is Minimum rounded to tick precision, so ticks are counted from the
            // left end of the range, not from zero.
            double rozdiel = roundValue(Minimum, tickPrecisionWeight);
            // IEEERemainder returns a value between -m/2 and m/2, so values just above or below a
            // grid line count as on it when within a tenth of the tick's last digit.
            if (Math.Abs(Math.IEEERemainder(value - rozdiel, SnapMultiplier)) < Math.Pow(10, tickPrecisionWeight - 1))
            {
                // Already on a tick: move a whole step, e.g. 0..10, tick 0.2, value 1.0, Right
                // gives 1.2 and PageUp gives 2.0.
                if (snapUp)
                {
                    if (value + SnapMultiplier >= Maximum) { return Maximum; }
                    else { return value + SnapMultiplier; }
                }
                else
                {
                    if (value - SnapMultiplier <= Minimum) { return Minimum; }
                    else { return value - SnapMultiplier; }
                }
            }
            else
            {
                // Between ticks: go to the next grid line in that direction, e.g. value 1.05 gives
                // 1.2 with Ceiling or 1.0 with Floor.
                if (snapUp)
                {
                    if (value >= Maximum) { return Maximum; }
                    else { return rozdiel + Math.Ceiling((value - rozdiel) / SnapMultiplier) * SnapMultiplier; }
                }
                else
                {
                    if (value <= Minimum) { return Minimum; }
                    else { return rozdiel + Math.Floor((value - rozdiel) / SnapMultiplier) * SnapMultiplier; }
                }
            }
        }

        /// <summary>
        /// A non-positive weight rounds to -weight decimal places, which Math.Round accepts only up
        /// to 15; a positive weight rounds to a multiple of 10^weight, e.g. roundValue(1234, 2) =
        /// 1200. Midpoints go away from zero.
        /// </summary>
        public double roundValue(double value, int precisionWeight)
        {
            if (precisionWeight <= 0) { return Math.Round(value, Math.Abs(precisionWeight), MidpointRounding.AwayFromZero); }
            double multiplier = Math.Pow(10, precisionWeight);
            value = value / multiplier;
            value = Math.Round(value, MidpointRounding.AwayFromZero);
            return value * multiplier;
        }

        private void determineMetricPrefix(double value, out char metricPrefix, out double metricPrefixMultiplier,
            out int precisionWeightMultiplied)
        {
            // Picks the prefix by magnitude; zero and values with magnitude at least 1 but under
            // 1000 get the sentinel and multiplier 1, and precisionWeightMultiplied shifts
            // PrecisionWeight into the prefixed scale.
            if (value >= 1e12 || value <= -1e12)
            {
                precisionWeightMultiplied = PrecisionWeight - 12;
                metricPrefix = 'T';
                metricPrefixMultiplier = 1e-12;
            }
            else if (value >= 1e9 || value <= -1e9)
            {
                precisionWeightMultiplied = PrecisionWeight - 9;
                metricPrefix = 'G';
                metricPrefixMultiplier = 1e-9;
            }
            else if (value >= 1e6 || value <= -1e6)
            {
                precisionWeightMultiplied = PrecisionWeight - 6;
                metricPrefix = 'M';
                metricPrefixMultiplier = 1e-6;
            }
            else if (value >= 1000 || value <= -1000)
            {
                precisionWeightMultiplied = PrecisionWeight - 3;
                metricPrefix = 'k';
                metricPrefixMultiplier = 1e-3;
            }
            else if (value >= 1 || value <= -1 || value == 0)
            {
                precisionWeightMultiplied = PrecisionWeight;
                metricPrefix = decimalSeparator;
                metricPrefixMultiplier = 1;
            }
            else if (value >= 1e-3 || value <= -1e-3)
            {
                precisionWeightMultiplied = PrecisionWeight + 3;
                metricPrefix = 'm';
                metricPrefixMultiplier = 1e3;
            }
            else if (value >= 1e-6 || value <= -1e-6)
            {
                precisionWeightMultiplied = PrecisionWeight + 6;
                metricPrefix = 'u';
                metricPrefixMultiplier = 1e6;
            }
            else if (value >= 1e-9 || value <= -1e-9)
            {
                precisionWeightMultiplied = PrecisionWeight + 9;
                metricPrefix = 'n';
                metricPrefixMultiplier = 1e9;
            }
            else
            {
                precisionWeightMultiplied = PrecisionWeight + 12;
                metricPrefix = 'p';
                metricPrefixMultiplier = 1e12;
            }
        }

        private string addThousandSeparators(string valueString)
        {
            bool isNegative;
            
            if (valueString[0] == '-')
            {
                // The sign is removed so the grouping loop only sees digits, and is put back at
                // the end.
                valueString = valueString.Replace("-", "");
                isNegative = true;
            }
            else { isNegative = false; }

            if (valueString.Contains(decimalSeparator.ToString()))
            {
                string[] splittedStringParts = valueString.Split(decimalSeparator);
                string wholeNumbersString = splittedStringParts[0];
                string reminder = splittedStringParts[1];
                int stringLenght = wholeNumbersString.Length;
                if (stringLenght > 3)
                {
                    // Inserts from right to left, so earlier insert positions stay valid, e.g.
                    // "1234567": index 4 gives "1234,567", then index 1 gives "1,234,567"; the
                    // fractional part is never grouped.
                    for (int i = 2; i < stringLenght - 1; i = i + 3)
                    {
                        wholeNumbersString = wholeNumbersString.Insert(stringLenght - 1 - i, thousandsSeparator);
                    }
                }
                valueString = wholeNumbersString + decimalSeparator + reminder;
            }
            else
            {
                int stringLenght = valueString.Length;
                if (stringLenght > 3)
                {
                    for (int i = 2; i < stringLenght - 1; i = i + 3)
                    {
                        valueString = valueString.Insert(stringLenght - 1 - i, thousandsSeparator);
                    }
                }
            }
            if (isNegative) { valueString = "-" + valueString; }
            return valueString;
        }

        /// <summary>
        /// Returns the power of ten of the last significant digit of value's default string form,
        /// e.g. "0.2" gives -1, "500" gives 2, and "1E-05" gives 0 + (-5) = -5.
        /// </summary>
        private int determineWeightOfMostPreciseDigit(double value)
        {
            string valueString = value.ToString();
            int multiplicator = 0;
            if (valueString.Contains("e"))
            {
                multiplicator = int.Parse(valueString.Substring(valueString.IndexOf('e') + 1, valueString.Length - valueString.IndexOf('e') - 1));
                valueString = valueString.Substring(0, valueString.IndexOf('e'));
            }
            else if (valueString.Contains("E"))
            {
                multiplicator = int.Parse(valueString.Substring(valueString.IndexOf('E') + 1, valueString.Length - valueString.IndexOf('E') - 1));
                valueString = valueString.Substring(0, valueString.IndexOf('E'));
            }
            int count = 0;
            if (valueString.Contains(decimalSeparator.ToString()))
            {
                // With a separator, the result is minus the count of fractional digits.
                count = (valueString.Length - 1 - valueString.IndexOf(decimalSeparator)) * -1;
            }
            else
            {
                // Without a separator, trailing zeros are counted, stopping before the first
                // character so a lone "0" gives 0.
                for (int i = valueString.Length - 1; i > 0; i--)
                {
                    if (valueString[i] != '0') { break; }
                    count++;
                }
            }
            return count + multiplicator;
        }

        #endregion =================================

        #region public methods

        /// <summary>
        /// Updates the range without a full initiateKnob: tick size, precision weights, padding
        /// width and tick rectangles keep their earlier values, and only the labels are regenerated
        /// from the given bounds.
        /// </summary>
        public void updateMinAndMaxEffectively(double minimum, double maximum, bool increaseMinimumPrecision)
        {
            SwitchOf_Minimum_Maximum_MajorTicksCount_Callback = true;
            Minimum = minimum;
            Maximum = maximum;
            SwitchOf_Minimum_Maximum_MajorTicksCount_Callback = false;
            // Stored before the labels are built, so formatMajorTickLabels applies the new setting
            // to the exact-minimum label.
            this.increaseMinimumPrecision = increaseMinimumPrecision;
            ObservableCollection<String> localLabelCollection = new ObservableCollection<String>();
            for (int i = 0; i < MajorTicksCount; i++)
            {
                localLabelCollection.Add(formatMajorTickLabels(minimum + ((maximum - minimum) * i / (MajorTicksCount - 1))));
            }
            LabelCollection = localLabelCollection;
        }

        #endregion
    }
}

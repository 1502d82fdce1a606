/*
 * Delays sending a knob value until the user has stopped turning the knob, shows that delay on the
 * progress bar PBar, and then raises SendRequest. One coarse knob, and optionally a fine knob, are
 * bound two-way to this control's dependency properties, so every turn runs a property-changed
 * callback that rewinds the progress counter and starts a timer. Elapsed handlers run off the UI
 * thread and marshal to it through the Dispatcher. Partway through the delay, and again before
 * sending, the fine knob's range is recentred on the coarse value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Timers;
using System.Windows.Threading;

namespace Components
{
    /// <summary>
    /// Exception type carrying only a message, or a message plus inner exception, through to the
    /// base Exception constructors.
    /// </summary>
    internal class DigitalTextException : Exception
    {
        public DigitalTextException(string messsage)
            : base(messsage)
        {
        }
        public DigitalTextException(string messsage, Exception innerException)
            : base(messsage, innerException)
        {
        }
    }

    public partial class DelayedSendProgressBar : UserControl
    {
        /// <summary>
        /// Ticks every 100 ms, and each tick advances delayedSendProgress by 10, so a full run from
        /// 0 takes about eleven ticks before the value is sent.
        /// </summary>
        public Timer delayedSendTimer = new Timer(100);
        /// <summary>
        /// Debounce timer used only when OpenOrShortBehavior is set: every coarse change restarts
        /// it, so the fine range is recentred once, 300 ms after the last change.
        /// </summary>
        private Timer fineRangeUpdateTimer = new Timer(300);
        private Knob knobCoarse;
        private Knob knobFine;
        private Boolean lastChangedValueFromCoarse = false;
        private Boolean notUpdateFineRange = false;
        /// <summary>
        /// True except while the ValueCoarseKnob setter runs; the coarse callback clears
        /// notUpdateFineRange only when this is true.
        /// </summary>
        private Boolean switchOf_NotUpdateFineRange = true;
        public Boolean SwitchOffSendingValue = false;
        int delayedSendProgress = 0;
        public Boolean OpenOrShortBehavior = false;

        public DelayedSendProgressBar()
        {
            InitializeComponent();
            delayedSendTimer.Elapsed += new ElapsedEventHandler(DelayedSendTimerEvent);
            fineRangeUpdateTimer.Elapsed += new ElapsedEventHandler(FineRangeUpdateEvent);
        }

        /// <summary>
        /// Single-knob setup: the fine knob is cleared, so updateFineRangeEffectively does nothing.
        /// </summary>
        public void AttachKnob(Knob knob)
        {
            knobCoarse = knob;
            knobCoarse.SetBinding(Knob.ValueDP, new Binding()
            {
                Source = this,
                Path = new PropertyPath("ValueCoarseKnob"),
                Mode = BindingMode.TwoWay
            });
            knobCoarse.SetBinding(Knob.ValueSettedByMouseOrArrowsOnKnobDP, new Binding()
            {
                Source = this,
                Path = new PropertyPath("DelayedSendSwitchedOn"),
                Mode = BindingMode.TwoWay
            });
            knobFine = null;
        }
        
        public void AttachKnobs(Knob knobCoarse, Knob knobFine)
        {
            this.knobCoarse = knobCoarse;
            knobCoarse.SetBinding(Knob.ValueDP, new Binding()
            {
                Source = this,
                Path = new PropertyPath("ValueCoarseKnob"),
                Mode = BindingMode.TwoWay
            });
            knobCoarse.SetBinding(Knob.ValueSettedByMouseOrArrowsOnKnobDP, new Binding()
            {
                Source = this,
                Path = new PropertyPath("DelayedSendSwitchedOn"),
                Mode = BindingMode.TwoWay
            });

            this.knobFine = knobFine;
            knobFine.SetBinding(Knob.ValueDP, new Binding()
            {
                Source = this,
                Path = new PropertyPath("ValueFineKnob"),
                Mode = BindingMode.TwoWay
            });
            knobFine.SetBinding(Knob.ValueSettedByMouseOrArrowsOnKnobDP, new Binding()
            {
                Source = this,
                Path = new PropertyPath("DelayedSendSwitchedOn"),
                Mode = BindingMode.TwoWay
            });
        }

        public static readonly DependencyProperty ValueCoarseKnobDP = DependencyProperty.Register("ValueCoarseKnob", typeof(double), typeof(DelayedSendProgressBar), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(On_ValueCoarseKnob_Changed)));
        public double ValueCoarseKnob
        {
            get { return (double)GetValue(ValueCoarseKnobDP); }
            set
            {
                // Held false while the value is set, so a change arriving from the fine knob keeps
                // notUpdateFineRange true and the fine range is not recentred.
                switchOf_NotUpdateFineRange = false;
                SetValue(ValueCoarseKnobDP, value);
                switchOf_NotUpdateFineRange = true;
            }
        }
        private static void On_ValueCoarseKnob_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            DelayedSendProgressBar dp = (DelayedSendProgressBar)d;
            if (dp.switchOf_NotUpdateFineRange) dp.notUpdateFineRange = false;
            dp.lastChangedValueFromCoarse = true;
            // With delayed sending off, progress starts at 100, so the next tick sends at once.
            if (dp.DelayedSendSwitchedOn) { dp.delayedSendProgress = 0; }
            else { dp.delayedSendProgress = 100; }
            if (dp.OpenOrShortBehavior)
            {
                if (!dp.notUpdateFineRange)
                {
                    // Stopping then starting restarts the 300 ms wait, so a stream of changes only
                    // recentres once.
                    if (dp.fineRangeUpdateTimer.Enabled)
                        dp.fineRangeUpdateTimer.Stop();
                    dp.fineRangeUpdateTimer.Start();
                }
            }
            else
            {
                // The timer is not restarted if already running; resetting delayedSendProgress
                // above is enough to extend the wait.
                if ((!dp.delayedSendTimer.Enabled) && (!dp.SwitchOffSendingValue))
                    dp.delayedSendTimer.Start();
            }
        }

        public static readonly DependencyProperty ValueFineKnobDP = DependencyProperty.Register("ValueFineKnob", typeof(double), typeof(DelayedSendProgressBar), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(On_ValueFineKnob_Changed)));
        public double ValueFineKnob
        {
            get { return (double)GetValue(ValueFineKnobDP); }
            set
            {
                SetValue(ValueFineKnobDP, value);
            }
        }
        private static void On_ValueFineKnob_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            DelayedSendProgressBar dp = (DelayedSendProgressBar)d;
            if (dp.DelayedSendSwitchedOn) { dp.delayedSendProgress = 0; }
            else { dp.delayedSendProgress = 100; }
            dp.lastChangedValueFromCoarse = false;
            // Pushing the fine value into ValueCoarseKnob runs the coarse callback (when the value
            // differs), which starts the send timer; this flag stops the fine range moving under
            // the knob being turned.
            dp.notUpdateFineRange = true;
            dp.ValueCoarseKnob = (double)args.NewValue;
        }

        public static readonly DependencyProperty DelayedSendSwitchedOnDP = DependencyProperty.Register("DelayedSendSwitchedOn", typeof(bool), typeof(DelayedSendProgressBar), new FrameworkPropertyMetadata(false));
        public bool DelayedSendSwitchedOn
        {
            get { return (bool)GetValue(DelayedSendSwitchedOnDP); }
            set { SetValue(DelayedSendSwitchedOnDP, value); }
        }

        /// <summary>
        /// Restarts the delay from zero regardless of whether the timer was running.
        /// </summary>
        public void ResetProgress()
        {
            delayedSendProgress = 0;
            PBar.Foreground = Brushes.Red;
            PBar.Value = 0;
            delayedSendTimer.Start();
        }

        /// <summary>
        /// Ends a running delay and shows a full green bar without raising SendRequest.
        /// </summary>
        public void InterruptProgress()
        {
            if (delayedSendTimer.Enabled)
            {
                delayedSendTimer.Stop();
                delayedSendProgress = 100;
                PBar.Value = 100;
                PBar.Foreground = Brushes.Green;
            }
        }

        private void FineRangeUpdateEvent(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer repeats by default, so this handler stops both timers itself,
            // making the update a one-shot.
            delayedSendTimer.Enabled = false;
            this.Dispatcher.Invoke(new Action(() =>
            {
                updateFineRangeEffectively();
            }));
            fineRangeUpdateTimer.Stop();
        }

        private void DelayedSendTimerEvent(object sender, ElapsedEventArgs e)
        {
            // Checked on the timer thread before marshalling. Example trace: ticks show 0, 10 and
            // 20, then at 30 the fine range is recentred and progress jumps to 40 without drawing
            // 30; ticks then show 40 to 90, and the tick seeing 100 sends.
            if ((delayedSendProgress == 30) && (!notUpdateFineRange))
            {
                delayedSendTimer.Stop();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    updateFineRangeEffectively();
                }));
                delayedSendTimer.Start();
                delayedSendProgress = 40;
                return;
            }
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The bar shows the value before this tick's increment.
                PBar.Value = delayedSendProgress;
                if (delayedSendProgress < 100)
                {
                    if (delayedSendProgress == 0)
                    {
                        PBar.Foreground = Brushes.Red;
                    }
                    delayedSendProgress += 10;
                }
                else
                {
                    delayedSendTimer.Stop();
                    if (lastChangedValueFromCoarse)
                    {
                        // Recentres once more so the fine knob matches the coarse value about to
                        // be sent.
                        if (!notUpdateFineRange)
                            updateFineRangeEffectively();
                        SendRequest(ValueCoarseKnob);
                    }
                    else
                    {
                        SendRequest(ValueFineKnob);
                    }
                    PBar.Foreground = Brushes.Green;
                }
            }));
        }
        
        public delegate void SendRequestDelegate(double value);
        
        public event SendRequestDelegate SendRequest;

        /// <summary>
        /// Gives the fine knob a window twice the coarse step wide around the coarse value, rounded
        /// with roundValue. Example: if the rounded value is 50 and PrecisionWeight is 1, the
        /// window is 40 to 60. Near an edge the window is moved inside the coarse limits and keeps
        /// that width, measured from the rounded limit.
        /// </summary>
        public void updateFineRangeEffectively()
        {
            if (knobFine != null)
            {
                double newMin = knobCoarse.roundValue(knobCoarse.Value, knobCoarse.PrecisionWeight - 1) + Math.Pow(10, knobCoarse.PrecisionWeight) * - 1;
                double newMax = knobCoarse.roundValue(knobCoarse.Value, knobCoarse.PrecisionWeight - 1) + Math.Pow(10, knobCoarse.PrecisionWeight);
                if (newMin < knobCoarse.Minimum)
                {
                    newMin = knobCoarse.Minimum;
                    newMax = knobCoarse.roundValue(knobCoarse.Minimum, knobCoarse.PrecisionWeight - 1) + 2 * Math.Pow(10, knobCoarse.PrecisionWeight);
                    knobFine.updateMinAndMaxEffectively(newMin, newMax, true);
                }
                else if (newMax > knobCoarse.Maximum)
                {
                    newMax = knobCoarse.Maximum;
                    newMin = knobCoarse.roundValue(knobCoarse.Maximum, knobCoarse.PrecisionWeight - 1) - 2 * Math.Pow(10, knobCoarse.PrecisionWeight );
                    knobFine.updateMinAndMaxEffectively(newMin, newMax, false);
                }
                else
                {
                    knobFine.updateMinAndMaxEffectively(newMin, newMax, false);
                }
                // Set after the new range so the fine knob's value falls inside it.
                knobFine.Value = knobCoarse.Value;
            }
        }
    }
}

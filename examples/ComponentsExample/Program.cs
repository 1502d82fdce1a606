// Example of Components: one window with the four controls. The matrix reports its clicks,
// the wire switch toggles, and the progress bar counts down before it "sends" the knob's value.
using System;
using System.Windows;
using System.Windows.Controls;
using Components;

namespace ComponentsExample
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            TextBlock status = new TextBlock { Margin = new Thickness(4) };

            Matrix matrix = new Matrix { Height = 320 };
            matrix.DisplayedSwitchClicked += (row, column, state) => status.Text = "Switch " + row + ", " + column + (state ? " closed" : " opened");

            WireSwitch wireSwitch = new WireSwitch { Width = 80, Height = 40, WireWidth = 3 };

            Knob knob = new Knob { Minimum = 0, Maximum = 100, MajorTicksCount = 11 };
            DelayedSendProgressBar progressBar = new DelayedSendProgressBar { Height = 12, Width = 200 };
            progressBar.AttachKnob(knob);
            progressBar.SendRequest += value => status.Text = "Value sent: " + value;

            StackPanel controls = new StackPanel { Orientation = Orientation.Horizontal };
            controls.Children.Add(wireSwitch);
            controls.Children.Add(knob);
            controls.Children.Add(progressBar);
            StackPanel panel = new StackPanel();
            panel.Children.Add(matrix);
            panel.Children.Add(controls);
            panel.Children.Add(status);

            Window window = new Window { Title = "Components", Width = 800, Height = 640, Content = panel };
            window.ContentRendered += (sender, e) =>
            {
                // The matrix is built once it has its size; the states are set after that.
                matrix.CreateMatrix(16, 32);
                matrix.SetOneSwitch(1, 1, true);
                matrix.SetOneSwitch(16, 32, true);
                // The knob's value goes through its two-way binding to the bar, which sends it.
                knob.Value = 50;
            };
            new Application().Run(window);
        }
    }
}

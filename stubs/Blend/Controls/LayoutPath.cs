// Stand-in for the Blend SDK's Microsoft.Expression.Controls.LayoutPath: the element whose geometry
// a PathListBox places its items along. A Freezable, so that a binding with ElementName on
// SourceElement finds the names of the PathListBox that holds it.
using System.Windows;

namespace Microsoft.Expression.Controls
{
    public class LayoutPath : Freezable
    {
        public static readonly DependencyProperty SourceElementProperty =
            DependencyProperty.Register("SourceElement", typeof(FrameworkElement), typeof(LayoutPath), new PropertyMetadata(null));

        public static readonly DependencyProperty DistributionProperty =
            DependencyProperty.Register("Distribution", typeof(Distribution), typeof(LayoutPath), new PropertyMetadata(Distribution.Even));

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(LayoutPath), new PropertyMetadata(Orientation.None));

        public FrameworkElement SourceElement
        {
            get { return (FrameworkElement)GetValue(SourceElementProperty); }
            set { SetValue(SourceElementProperty, value); }
        }

        public Distribution Distribution
        {
            get { return (Distribution)GetValue(DistributionProperty); }
            set { SetValue(DistributionProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new LayoutPath();
        }
    }
}

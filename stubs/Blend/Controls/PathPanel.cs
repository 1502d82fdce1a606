// Stand-in for the Blend SDK's Microsoft.Expression.Controls panel of a PathListBox: centres the
// items on points spread evenly along the geometry of the first LayoutPath's SourceElement, the
// first item at the start and the last at the end, and with OrientToPath turns each item to the
// path's tangent there.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Expression.Controls
{
    public class PathPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // Like a Canvas, the panel itself takes no room; the items are placed where the path is.
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            PathListBox owner = ItemsControl.GetItemsOwner(this) as PathListBox;
            LayoutPath layoutPath = owner != null && owner.LayoutPaths.Count > 0 ? owner.LayoutPaths[0] : null;
            FrameworkElement source = layoutPath?.SourceElement;
            if (source == null || source.FindCommonVisualAncestor(this) == null)
            {
                foreach (UIElement child in InternalChildren)
                    child.Arrange(new Rect(child.DesiredSize));
                return finalSize;
            }

            Geometry geometry = source is Shape shape ? shape.RenderedGeometry : new RectangleGeometry(new Rect(source.RenderSize));
            PathGeometry flattened = geometry.GetFlattenedPathGeometry();
            GeneralTransform toPanel = source.TransformToVisual(this);
            int count = InternalChildren.Count;
            for (int i = 0; i < count; i++)
            {
                UIElement child = InternalChildren[i];
                flattened.GetPointAtFractionLength(count > 1 ? (double)i / (count - 1) : 0, out Point point, out Point tangent);
                point = toPanel.Transform(point);
                Size size = child.DesiredSize;
                child.Arrange(new Rect(new Point(point.X - size.Width / 2, point.Y - size.Height / 2), size));
                child.RenderTransformOrigin = new Point(0.5, 0.5);
                child.RenderTransform = layoutPath.Orientation == Orientation.OrientToPath
                    ? new RotateTransform(Math.Atan2(tangent.Y, tangent.X) * 180 / Math.PI)
                    : Transform.Identity;
            }
            return finalSize;
        }
    }
}

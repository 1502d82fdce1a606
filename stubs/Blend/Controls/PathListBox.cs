// Stand-in for the Blend SDK's Microsoft.Expression.Controls.PathListBox: a ListBox that places its
// items along the geometry of the element its first LayoutPath names (see PathPanel).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Expression.Controls
{
    public class PathListBox : ListBox
    {
        public static readonly DependencyProperty LayoutPathsProperty =
            DependencyProperty.Register("LayoutPaths", typeof(FreezableCollection<LayoutPath>), typeof(PathListBox), new PropertyMetadata(null));

        public PathListBox()
        {
            // One collection per control, held in a dependency property so that its paths share
            // the control's names and bindings.
            SetValue(LayoutPathsProperty, new FreezableCollection<LayoutPath>());
            LayoutPaths.Changed += (sender, e) =>
            {
                if (ItemContainerGenerator.ContainerFromIndex(0) is UIElement container)
                    (VisualTreeHelper.GetParent(container) as UIElement)?.InvalidateArrange();
            };
            // No border, background or scroll viewer: only the items, laid out by a PathPanel.
            Template = new ControlTemplate(typeof(PathListBox)) { VisualTree = new FrameworkElementFactory(typeof(ItemsPresenter)) };
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(PathPanel)));
        }

        public FreezableCollection<LayoutPath> LayoutPaths
        {
            get { return (FreezableCollection<LayoutPath>)GetValue(LayoutPathsProperty); }
        }
    }
}

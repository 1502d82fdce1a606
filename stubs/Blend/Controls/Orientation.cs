// Stand-in for the Blend SDK's Microsoft.Expression.Controls.Orientation: whether LayoutPath turns
// each item to the path.
namespace Microsoft.Expression.Controls
{
    public enum Orientation
    {
        /// <summary>
        /// The items keep their own orientation.
        /// </summary>
        None,
        /// <summary>
        /// Each item is turned to the tangent of the path at its place.
        /// </summary>
        OrientToPath
    }
}

// Stand-in for the Blend SDK's Microsoft.Expression.Controls.Distribution: how LayoutPath spreads
// the items along its path.
namespace Microsoft.Expression.Controls
{
    public enum Distribution
    {
        /// <summary>
        /// The items are spaced evenly, the first at the start of the path and the last at its end.
        /// </summary>
        Even
    }
}

namespace Obnotra.Lxi.Communication.Filters
{
    /// <summary>
    /// Filters base interface.
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// Filter, which have to perform next after this one
        /// </summary>
        IFilter NextFilter { get; set; }
        /// <summary>
        /// Filter, which have preformed before them one
        /// </summary>
        IFilter PreviousFilter { get; set; }
    }
}

using System.IO;

namespace Obnotra.Lxi.Communication.Filters
{
    /// <summary>
    /// Lets the logging target for command messages be swapped or closed.
    /// </summary>
    public interface ILogCommandMessages
    {
        /// <summary>
        /// Close current log file
        /// </summary>
        void Close();
        /// <summary>
        /// TextWriter associated with this object.
        /// </summary>
        TextWriter Output { get; set; }
    }
}

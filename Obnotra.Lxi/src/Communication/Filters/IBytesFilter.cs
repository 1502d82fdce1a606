namespace Obnotra.Lxi.Communication.Filters
{
    /// <summary>
    /// Interface for filter, which reads and writes data as bytes
    /// </summary>
    public interface IBytesFilter : IFilter
    {
        /// <summary>
        /// Method for getting response as bytes
        /// </summary>
        /// <returns></returns>
        byte[] ReadResponse();
        /// <summary>
        /// New server version (enhanced protocol).
        /// Reads: error + response length + response block
        /// </summary>
        /// <returns></returns>
        byte[] ReadResponseEx();
        /// <summary>
        /// Method for sending command as bytes
        /// </summary>
        /// <param name="message"></param>
        void WriteMessage(byte[] message);
    }
}

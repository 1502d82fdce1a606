using System;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// Provides data for the <see cref="FileTransferManager.Progress"/> event.
    /// </summary>
    public class FileTransferProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the long value specifying the file size in bytes.
        /// </summary>
        public long Size
        {
            get; private set;
        }

        /// <summary>
        /// Gets the long value specifying the bytes transferred.
        /// </summary>
        public long Transferred
        {
            get; private set;
        }

        /// <summary>
        /// Gets the percentage of size related to the transferred bytes.
        /// </summary>
        public int Percentage
        {
            // Multiplies before dividing so integer division keeps precision. Size 200 and
            // Transferred 50 give 5000 / 200 = 25. A zero Size has nothing to transfer and reports 100.
            get { return Size == 0 ? 100 : (int)((Transferred * 100) / Size); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTransferProgressEventArgs"/> class with the specified size and transferred bytes.
        /// </summary>
        /// <param name="size">The size of the transfer in bytes.</param>
        /// <param name="transferred">The current number of bytes transfered.</param>
        public FileTransferProgressEventArgs(long size, long transferred)
        {
            Size = size;
            Transferred = transferred;
        }
    }
}

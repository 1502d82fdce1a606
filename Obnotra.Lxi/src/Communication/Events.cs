/*
 * Handler signature for file-transfer progress events, in the (sender, e) event pattern.
 */
namespace Obnotra.Lxi.Communication
{
    public delegate void FileTransferProgressHandler(object sender, FileTransferProgressEventArgs e);
}

// Stand-in for an LXI chassis (see LxiDevice.cs): the device file system functions
// (0x000F0029-0x000F003B), kept in the chassis's root folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obnotra.Lxi;
using Obnotra.Lxi.Communication;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// A device path ("/dir/file") names the same path under the root folder; a path leaving the
    /// root is answered with InvalidAddress. The POSIX attributes (written as chmod digits, e.g.
    /// 644) are kept per path: 755 for a new directory and 644 for a new file unless set.
    /// </summary>
    public sealed class FileSystemHandler : IFunctionHandler
    {
        private const int FsCreateDirectory = 0xF0029, FsDeleteDirectory = 0xF002A, FsDeleteFile = 0xF002B;
        private const int FsDirectoryExists = 0xF002C, FsDownloadFileBegin = 0xF002D, FsDownloadFileData = 0xF002E;
        private const int FsDownloadFileEnd = 0xF002F, FsFileExists = 0xF0030, FsGetDirectoryAttributes = 0xF0031;
        private const int FsGetFileAttributes = 0xF0033, FsSetDirectoryAttributes = 0xF0035, FsSetFileAttributes = 0xF0037;
        private const int FsUploadFileBegin = 0xF0039, FsUploadFileData = 0xF003A, FsUploadFileEnd = 0xF003B;

        private readonly Dictionary<string, int> attributes = new Dictionary<string, int>();
        private readonly Dictionary<Session, KeyValuePair<string, MemoryStream>> uploads = new Dictionary<Session, KeyValuePair<string, MemoryStream>>();
        private readonly Dictionary<Session, MemoryStream> downloads = new Dictionary<Session, MemoryStream>();

        public bool Handle(Request request)
        {
            int id = request.FunctionId;
            if (id < FsCreateDirectory || id > FsUploadFileEnd)
            {
                return false;
            }
            try
            {
                lock (this)
                {
                    int status = Answer(request);
                    if (status >= 0)
                    {
                        request.Reply(status);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                request.Reply((int)ServerBridgeErrorCode.AccessDenied);
            }
            catch (IOException e) when (!request.Replied && !(e is EndOfStreamException))
            {
                request.Reply((int)(id == FsCreateDirectory ? ServerBridgeErrorCode.CreateDirectoryFailed
                    : id == FsDeleteDirectory ? ServerBridgeErrorCode.DeleteDirectoryFailed
                    : id == FsDeleteFile ? ServerBridgeErrorCode.DeleteFileFailed
                    : ServerBridgeErrorCode.SetAttributesFailed));
            }
            return true;
        }

        /// <summary>
        /// Answers a function whose reply carries values itself and returns -1, or returns the
        /// status of a reply without values.
        /// </summary>
        private int Answer(Request request)
        {
            string path;
            switch (request.FunctionId)
            {
                case FsCreateDirectory:
                    {
                        bool force = request.Read<int>() != 0;
                        int mode = request.Read<int>();
                        if (!Resolve(request, request.Read<string>(), out path))
                        {
                            return -1;
                        }
                        if (File.Exists(path))
                        {
                            if (!force)
                            {
                                return (int)ServerBridgeErrorCode.CreateDirectoryFailed;
                            }
                            File.Delete(path);
                        }
                        Directory.CreateDirectory(path);
                        return SetAttributes(path, mode);
                    }
                case FsDeleteDirectory:
                    if (Resolve(request, request.Read<string>(), out path) && Directory.Exists(path))
                    {
                        if (path == request.Device.RootFolder)
                        {
                            return (int)ServerBridgeErrorCode.DeleteDirectoryFailed;
                        }
                        Directory.Delete(path, true);
                        foreach (string key in attributes.Keys.Where(k => k == path || k.StartsWith(path + Path.DirectorySeparatorChar)).ToList())
                        {
                            attributes.Remove(key);
                        }
                    }
                    return path == null ? -1 : 0;
                case FsDeleteFile:
                    if (Resolve(request, request.Read<string>(), out path) && File.Exists(path))
                    {
                        File.Delete(path);
                        attributes.Remove(path);
                    }
                    return path == null ? -1 : 0;
                case FsDirectoryExists:
                    if (!Resolve(request, request.Read<string>(), out path))
                    {
                        return -1;
                    }
                    return Directory.Exists(path) ? 0 : (int)ServerBridgeErrorCode.DirectoryNotExists;
                case FsFileExists:
                    if (!Resolve(request, request.Read<string>(), out path))
                    {
                        return -1;
                    }
                    return File.Exists(path) ? 0 : (int)ServerBridgeErrorCode.FileNotExists;
                case FsGetDirectoryAttributes:
                case FsGetFileAttributes:
                    {
                        bool directory = request.FunctionId == FsGetDirectoryAttributes;
                        if (!Resolve(request, request.Read<string>(), out path))
                        {
                            return -1;
                        }
                        if (directory ? !Directory.Exists(path) : !File.Exists(path))
                        {
                            return (int)(directory ? ServerBridgeErrorCode.DirectoryNotExists : ServerBridgeErrorCode.FileNotExists);
                        }
                        int mode;
                        request.Reply(0, attributes.TryGetValue(path, out mode) ? mode : directory ? 755 : 644);
                        return -1;
                    }
                case FsSetDirectoryAttributes:
                case FsSetFileAttributes:
                    {
                        bool directory = request.FunctionId == FsSetDirectoryAttributes;
                        int mode = request.Read<int>();
                        if (!Resolve(request, request.Read<string>(), out path))
                        {
                            return -1;
                        }
                        if (directory ? !Directory.Exists(path) : !File.Exists(path))
                        {
                            return (int)(directory ? ServerBridgeErrorCode.DirectoryNotExists : ServerBridgeErrorCode.FileNotExists);
                        }
                        return SetAttributes(path, mode);
                    }
                case FsUploadFileBegin:
                    {
                        bool force = request.Read<int>() != 0;
                        if (!Resolve(request, request.Read<string>(), out path))
                        {
                            return -1;
                        }
                        if (!Directory.Exists(Path.GetDirectoryName(path)))
                        {
                            return (int)ServerBridgeErrorCode.DirectoryNotExists;
                        }
                        if (Directory.Exists(path) || (File.Exists(path) && !force))
                        {
                            return (int)ServerBridgeErrorCode.FileOpenFailed;
                        }
                        uploads[request.Session] = new KeyValuePair<string, MemoryStream>(path, new MemoryStream());
                        return 0;
                    }
                case FsUploadFileData:
                    {
                        byte[] data = request.Read<byte[]>();
                        KeyValuePair<string, MemoryStream> upload;
                        if (!uploads.TryGetValue(request.Session, out upload))
                        {
                            return (int)ServerBridgeErrorCode.NoFileTransfer;
                        }
                        upload.Value.Write(data, 0, data.Length);
                        return 0;
                    }
                case FsUploadFileEnd:
                    {
                        int mode = request.Read<int>();
                        KeyValuePair<string, MemoryStream> upload;
                        if (!Resolve(request, request.Read<string>(), out path))
                        {
                            return -1;
                        }
                        if (!uploads.TryGetValue(request.Session, out upload) || upload.Key != path)
                        {
                            return (int)ServerBridgeErrorCode.NoFileTransfer;
                        }
                        uploads.Remove(request.Session);
                        try
                        {
                            File.WriteAllBytes(path, upload.Value.ToArray());
                        }
                        catch (IOException)
                        {
                            return (int)ServerBridgeErrorCode.FileWriteFailed;
                        }
                        attributes.Remove(path);
                        return SetAttributes(path, mode);
                    }
                case FsDownloadFileBegin:
                    {
                        if (!Resolve(request, request.Read<string>(), out path))
                        {
                            return -1;
                        }
                        if (!File.Exists(path))
                        {
                            return (int)ServerBridgeErrorCode.FileNotExists;
                        }
                        MemoryStream content;
                        try
                        {
                            content = new MemoryStream(File.ReadAllBytes(path));
                        }
                        catch (IOException)
                        {
                            return (int)ServerBridgeErrorCode.FileOpenFailed;
                        }
                        downloads[request.Session] = content;
                        request.Reply(0, (int)content.Length);
                        return -1;
                    }
                case FsDownloadFileData:
                    {
                        int size = request.Read<int>();
                        MemoryStream content;
                        if (!downloads.TryGetValue(request.Session, out content))
                        {
                            return (int)ServerBridgeErrorCode.NoFileTransfer;
                        }
                        if (size <= 0)
                        {
                            return (int)ServerBridgeErrorCode.InvalidData;
                        }
                        byte[] chunk = new byte[Math.Min(size, content.Length - content.Position)];
                        content.Read(chunk, 0, chunk.Length);
                        request.Reply(0, chunk);
                        return -1;
                    }
                case FsDownloadFileEnd:
                    return downloads.Remove(request.Session) ? 0 : (int)ServerBridgeErrorCode.NoFileTransfer;
                default:
                    return (int)ServerBridgeErrorCode.FunctionNotImplemented;
            }
        }

        /// <summary>
        /// Gives the path under the root folder; when the device path leaves the root, answers
        /// InvalidAddress, sets path to null and returns false.
        /// </summary>
        private static bool Resolve(Request request, string devicePath, out string path)
        {
            string root = request.Device.RootFolder;
            path = Path.GetFullPath(Path.Combine(root, devicePath.TrimStart('/', '\\'))).TrimEnd(Path.DirectorySeparatorChar);
            if (path != root && !path.StartsWith(root + Path.DirectorySeparatorChar))
            {
                path = null;
                request.Reply((int)ServerBridgeErrorCode.InvalidAddress);
                return false;
            }
            return true;
        }

        /// <summary>Keeps chmod digits (each 0-7, at most four); others fail with SetAttributesFailed.</summary>
        private int SetAttributes(string path, int mode)
        {
            if (mode < 0 || mode > 7777 || mode.ToString().Any(c => c > '7'))
            {
                return (int)ServerBridgeErrorCode.SetAttributesFailed;
            }
            attributes[path] = mode;
            return 0;
        }

        public int CardCount(CardType cardType)
        {
            return 0;
        }

        public void SessionClosed(Session session)
        {
            lock (this)
            {
                uploads.Remove(session);
                downloads.Remove(session);
            }
        }
    }
}

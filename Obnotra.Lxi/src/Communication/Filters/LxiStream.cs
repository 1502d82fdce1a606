using System;
using System.IO;
using System.Net.Sockets;

namespace Obnotra.Lxi.Communication.Filters
{
    /// <summary>
    /// LxiStream class - the filter that handles a network stream
    /// </summary>
    [Serializable]
    public sealed class LxiStream : NetworkStream, IBytesFilter
    {
        #region Member fields

        private IFilter prevf;
        private DeviceManager manager;

        /// <summary>
        /// length of messages
        /// </summary>
        public const int MessageLength = 1024;
        /// <summary>
        /// boundary of error codes
        /// </summary>
        public const int ErrorBoundary = 0x10000;

        private readonly object m_BalanceLock = new object();

        #endregion

        #region Construction, initialization

        /// <summary>
        /// LxiStream constructor
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="manager">manager-owner for this object</param>
        public LxiStream(Socket socket, DeviceManager manager = null)
            : base(socket)
        {
            this.manager = manager;
            this.prevf = new TransferFilter(manager);
            prevf.NextFilter = this;
        }

        /// <summary>
        /// LxiStream constructor
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ownsSocket"></param>
        /// <param name="manager">manager-owner for this object</param>
        public LxiStream(Socket socket, bool ownsSocket, DeviceManager manager = null)
            : base(socket, ownsSocket)
        {
            this.manager = manager;
            this.prevf = new TransferFilter(manager);
            prevf.NextFilter = this;
        }

        /// <summary>
        /// LxiStream constructor
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="access"></param>
        /// <param name="manager">manager-owner for this object</param>
        public LxiStream(Socket socket, FileAccess access, DeviceManager manager = null)
            : base(socket, access)
        {
            this.manager = manager;
            this.prevf = new TransferFilter(manager);
            prevf.NextFilter = this;
        }

        /// <summary>
        /// LxiStream constructor
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="access"></param>
        /// <param name="ownsSocket"></param>
        /// <param name="manager">manager-owner for this object</param>
        public LxiStream(Socket socket, FileAccess access, bool ownsSocket, DeviceManager manager = null)
            : base(socket, access, ownsSocket)
        {
            this.manager = manager;
            this.prevf = new TransferFilter(manager);
            prevf.NextFilter = this;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// used when calling from DeviceManager class
        /// for preventing sending objects input and reading
        /// their object answer from different threads
        /// </summary>
        /// <param name="commandSignature">transfered object</param>
        public void SendMessage(params object[] commandSignature)
        {
            // The lock serializes whole command writes so two threads cannot interleave frames on
            // the shared socket.
            lock (this)
            {
                // Walks back to the head of the filter chain, which must be an IObjectsFilter; any
                // filter inserted before the transfer filter receives the objects first.
                var tf = prevf;
                while (tf.PreviousFilter != null)
                    tf = tf.PreviousFilter;
                ((IObjectsFilter)tf).WriteMessage(commandSignature);
            }
        }

        /// <summary>
        /// used when calling from DeviceManager class
        /// for preventing sending objects input and reading
        /// their object answer from different threads
        /// </summary>
        /// <param name="types">transfered object</param>
        /// <returns>transfered object answer</returns>
        public object[] ReceiveMessage(params Type[] types)
        {
            // Holding the same lock as SendMessage keeps each reply paired with the thread that
            // reads it.
            lock (this)
            {
                var tf = prevf;
                while (tf.PreviousFilter != null)
                    tf = tf.PreviousFilter;

                // The cast fails unless the head of the chain implements IObjectsFilter.
                return ((IObjectsFilter)tf).ReadResponse(types);
            }
        }

        #endregion

        #region Members of IBytesFilter

        /// <summary>
        /// abstract property (stream is last in sequence and:
        /// NetworkStream doesn't implement IFilter)
        /// </summary>
        public IFilter NextFilter
        {
            // The stream is always the last filter, so there is never a next one.
            get { return null; }
            set { throw new ArgumentNullException("value"); }
        }

        /// <summary>
        /// property for previous filter (transfer)
        /// </summary>
        public IFilter PreviousFilter
        {
            get { return prevf; }
            set { prevf = value; }
        }

        /// <summary>
        /// method for writting data in stream
        /// also handles exceptions - for manager, disconnection and rethrowing
        /// </summary>
        /// <param name="msg">byte data</param>
        public void WriteMessage(byte[] msg)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");
            try
            {
                this.Write(msg, 0, msg.Length);
            }
            catch (IOException e)
            {
                // The event fires before Disconnect, so handlers run while the manager still
                // reflects the connection that was lost.
                if (manager != null)
                    manager.FireConnectionLostEvent();
                if (manager != null)
                    manager.Disconnect(false);
                // Rethrowing hands the caller the original IOException after the manager has been
                // disconnected.
                throw e;
            }
        }

        /// <summary>
        /// method for reading data from stream
        /// also handles exceptions - for manager, disconnection and rethrowing
        /// </summary>
        /// <returns>all object byte data</returns>
        public byte[] ReadResponse()
        {
            // len keeps the size of the last block read, so after the loop it reports whether that
            // read returned zero bytes.
            var len = 0;
            var totalLen = 0;
            var i = 1;
            byte[] result = null;
            try // ReadTimeout exception is derived from IOException, so "try" here is required
            {
                // message transfered from C++ ClientBridge library consists of blocks of messagelength (1024) size:
                // reading all of them in cycle
                do
                {
                    // The buffer grows by one 1024-byte block on each pass; the third pass, for
                    // example, makes it 3072 bytes long.
                    Array.Resize<byte>(ref result, MessageLength * i++);
                    // A read can return fewer bytes than asked for, so totalLen, not the block
                    // count, gives the real end of the data.
                    len = Read(result, totalLen, MessageLength);
                    totalLen += len;
                }
                while (DataAvailable);

                // A zero-byte final read means the peer closed the socket, which is reported as
                // Disconnected.
                if (len == 0)
                {
                    throw new ClientBridgeException((int)ClientBridgeErrorCode.Disconnected);
                }
                // Trims the unused tail of the last block; 1500 bytes read into a 2048-byte buffer
                // leaves an array of exactly 1500.
                Array.Resize<byte>(ref result, totalLen);
            }
            catch (IOException e)
            {
                if (manager != null)
                    manager.FireConnectionLostEvent();
                if (manager != null)
                    manager.Disconnect(false);

                throw e;
            }
            return result;
        }

        /// <summary>
        /// new pi servers don't uses message length constants
        /// protocol was changed to calculating message length, read error code, read answer
        /// </summary>
        /// <returns>answer (byte[])</returns>
        public byte[] ReadResponseEx()
        {
            // The frame is a 4-byte error code, then a 4-byte answer length, then the answer
            // itself.
            try // so reading is performed by three steps for every int value:
            {
                // 1. receiving error
                const Int32 intMsgLen = sizeof(Int32);
                var responseData = new byte[intMsgLen]; // intMsgLen
                byte[] bytes = null;

                // Reads until all four bytes of the error code have arrived.
                int len = ReadHeader(responseData);

                // after calling all ReadTimeout exceptions will go to catch statement
                int errorCode = BitConverter.ToInt32(responseData, 0);
                // A nonzero code that is not a server error comes back alone as the 4-byte buffer,
                // with no length or answer following it.
                if (errorCode != 0)
                {
                    // This function may throw ServerBridgeException
                    if (ServerErrors.IsError(errorCode))
                    {
                        throw new ServerBridgeException(errorCode);
                    }
                    // We have no more information
                    return responseData;
                }

                // bytes rebuilds the whole frame, header included, so the caller parses it as
                // error, length and answer.
                int bytesOffset = 0;

                // Copy response data
                Array.Resize<byte>(ref bytes, responseData.Length);
                Array.Copy(responseData, 0, bytes, bytesOffset, responseData.Length);

                bytesOffset += responseData.Length;

                // 2. receiving answer length
                len = ReadHeader(responseData);
                int answerLength = BitConverter.ToInt32(responseData, 0);
                // The check keeps answerLength plus the 8 header bytes from overflowing an int.
                if (answerLength > int.MaxValue - (responseData.Length * 2))
                {
                    throw new ClientBridgeException((int)ClientBridgeErrorCode.InvalidMessage);
                }
                // answerMaxOffset is the total frame size; an answer of 10 bytes gives 18.
                int answerMaxOffset = answerLength + (responseData.Length * 2);

                // Copy answer length
                Array.Resize<byte>(ref bytes, responseData.Length + bytesOffset);
                Array.Copy(responseData, 0, bytes, bytesOffset, responseData.Length);

                bytesOffset += responseData.Length;

                // 3. receiving answer
                if (answerLength > 0)
                {
                    do
                    {
                        // Each read is limited to what is left of the frame, so bytes that belong
                        // to the next reply are never taken.
                        len = Read(responseData, 0, Math.Min(responseData.Length, answerMaxOffset - bytesOffset));
                        // A zero-byte read before the frame is complete means the connection
                        // closed.
                        if (len == 0)
                        {
                            throw new ClientBridgeException((int)ClientBridgeErrorCode.Disconnected);
                        }

                        Array.Resize<byte>(ref bytes, bytesOffset + len);
                        Array.Copy(responseData, 0, bytes, bytesOffset, len);
                        bytesOffset += len;
                    } while (bytesOffset < answerMaxOffset);
                }

                return bytes;
            }
            catch (IOException e)
            {
                if (manager != null)
                    manager.FireConnectionLostEvent();
                if (manager != null)
                    manager.Disconnect(false);
                throw e;
            }
        }

        #endregion

        /// <summary>
        /// Fills the whole buffer, reading as often as needed; a closed connection throws Disconnected.
        /// </summary>
        private int ReadHeader(byte[] buffer)
        {
            var offset = 0;
            while (offset < buffer.Length)
            {
                var n = Read(buffer, offset, buffer.Length - offset);
                if (n == 0)
                    throw new ClientBridgeException((int)ClientBridgeErrorCode.Disconnected);
                offset += n;
            }
            return offset;
        }
    }
}

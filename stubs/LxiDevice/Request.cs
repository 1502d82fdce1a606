// Stand-in for an LXI chassis (see LxiDevice.cs): one received command and its reply.
using System;
using System.IO;
using System.Text;
using Obnotra.Lxi.Communication.Filters;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// A command frame as TransferFilter writes it: the function id, a 4-byte length, then the
    /// arguments (strings as a 4-byte count and ASCII bytes, arrays as a 4-byte count and the
    /// elements). The reply goes out through the LxiStream of the connection, so it is encoded by
    /// TransferFilter itself: the status, the length, then the values.
    /// </summary>
    public sealed class Request
    {
        private readonly BinaryReader reader;
        private readonly LxiStream stream;

        internal Request(LxiDevice device, Session session, LxiStream stream, int functionId, byte[] arguments)
        {
            Device = device;
            Session = session;
            FunctionId = functionId;
            this.stream = stream;
            reader = new BinaryReader(new MemoryStream(arguments));
        }

        /// <summary>The chassis that received the command.</summary>
        public LxiDevice Device { get; private set; }

        /// <summary>The session of the client that sent it.</summary>
        public Session Session { get; private set; }

        /// <summary>The function id (first element of the frame).</summary>
        public int FunctionId { get; private set; }

        /// <summary>Whether a reply has been sent.</summary>
        public bool Replied { get; private set; }

        /// <summary>
        /// Reads the next argument of the specified type; a frame too short for it throws
        /// EndOfStreamException, which the chassis answers with DataLength.
        /// </summary>
        public object Read(Type type)
        {
            if (type.IsArray)
            {
                int count = reader.ReadInt32();
                if (count < 0)
                {
                    throw new EndOfStreamException();
                }
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, count);
                for (int i = 0; i < count; i++)
                {
                    array.SetValue(Read(elementType), i);
                }
                return array;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: return reader.ReadByte();
                case TypeCode.Boolean: return reader.ReadByte() != 0;
                case TypeCode.Int32: return reader.ReadInt32();
                case TypeCode.UInt32: return reader.ReadUInt32();
                case TypeCode.Single: return reader.ReadSingle();
                case TypeCode.Double: return reader.ReadDouble();
                case TypeCode.String:
                    int length = reader.ReadInt32();
                    byte[] bytes = reader.ReadBytes(Math.Max(length, 0));
                    if (length < 0 || bytes.Length != length)
                    {
                        throw new EndOfStreamException();
                    }
                    return Encoding.ASCII.GetString(bytes);
                default:
                    throw new NotSupportedException(type.FullName);
            }
        }

        /// <summary>Reads the next argument of type T.</summary>
        public T Read<T>()
        {
            return (T)Read(typeof(T));
        }

        /// <summary>
        /// Sends the reply: the status in slot 0, then the values. A string goes out with the
        /// trailing zero byte its count includes, as the client reads it.
        /// </summary>
        public void Reply(int status, params object[] values)
        {
            object[] message = new object[values.Length + 1];
            message[0] = status;
            for (int i = 0; i < values.Length; i++)
            {
                string text = values[i] as string;
                message[i + 1] = text == null ? values[i] : Encoding.ASCII.GetBytes(text + "\0");
            }
            Replied = true;
            stream.SendMessage(message);
        }
    }
}

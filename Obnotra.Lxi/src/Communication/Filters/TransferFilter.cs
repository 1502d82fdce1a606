/*
 * Turns an object array into the flat byte message sent to the device, and turns a reply's bytes
 * back into typed objects. LxiStream creates one TransferFilter per stream and links it as its
 * previous filter, so LxiStream.SendMessage and ReceiveMessage reach WriteMessage and ReadResponse
 * here. Those serialize with O2B and hand the bytes to the stream, or read bytes from it and
 * decode them with ReadTypedResponse. An outgoing message is the first element, a 4-byte payload
 * length, then the remaining elements. A reply is a 4-byte status, a 4-byte length and the
 * payload. Values use BitConverter's machine byte order, and scalars and arrays have the same wire
 * form in both directions.
 */
using System;
using System.Text;
using System.Globalization;
using System.IO;
using Obnotra.Lxi.Communication.Properties;

namespace Obnotra.Lxi.Communication.Filters
{
    /// <summary>
    /// TransferFilter class - object serialization and deserialization,
    /// both sends data as transferred bytes to LxiStream
    /// and takes answer from LxiStream and converts it into constructed object
    /// </summary>
    [Serializable]
    public class TransferFilter : IObjectsFilter
    {
        #region Private data members

        /// <summary>
        /// The filter before this one. It is null while this filter heads the chain, which is how
        /// LxiStream.SendMessage finds it by following PreviousFilter links until it reaches null.
        /// </summary>
        private IFilter previousf = null;
        /// <summary>
        /// The byte-level filter that WriteMessage and ReadResponse delegate to. The setter only
        /// ever stores an IBytesFilter, and this stays null until NextFilter is set.
        /// </summary>
        private IFilter nextf = null;

        /// <summary>
        /// Optional owner, used only to pass to ServerBridgeException when a reply carries a server
        /// error; null is allowed.
        /// </summary>
        private DeviceManager manager;
        #endregion
        #region Serialization

        /// <summary>
        /// method for serialization: takes generic object and
        /// converts it into array of bytes. handles every
        /// used types of data
        /// </summary>
        /// <param name="msg">object[] param</param>
        /// <param name="data">serialized bytes</param>
        private static void O2B(object[] msg, out byte[] data)
        {
            byte[] bb = null;
            byte[] temp = null;
            // All elements go into one growable in-memory buffer, so the length field can be
            // filled in after every element has been written.
            using (var stream = new MemoryStream())
            {
                // Element 0 goes out first, normally the function id, and every later element
                // follows the reserved length slot.
                for (int i = 0; i < msg.Length; i++)
                {
                    // Reserving here, before element 1, puts the slot directly after element 0.
                    // The slot only lands at offset 4 when element 0 takes four bytes, as an int
                    // or an enum does.
                    if (i == 1)
                    {   // reserving space for the message length after the first element
                        // Moving past the end leaves a four-byte gap, which MemoryStream fills
                        // with zeros on the next write; the final patch overwrites it.
                        stream.Position += (long)4;
                    }

                    // An enum value (a function id) goes out as its int value.
                    if (msg[i] is Enum)
                        msg[i] = Convert.ToInt32(msg[i]);
                    // The switch keys on the runtime type name, so a value must be boxed as
                    // exactly one of the listed types. A long passed where the server expects an
                    // int sends eight bytes, and an unlisted type such as decimal reaches
                    // UnsupportedType. A null element fails here at GetType with
                    // NullReferenceException. The enum conversion above writes back into msg, so
                    // the caller's array holds ints afterwards.
                    var type = msg[i].GetType().FullName;

                    switch (type)
                    {
                        // Both byte kinds take one byte. A boxed value can only be unboxed to its
                        // own type, so an sbyte is unboxed as sbyte and then reinterpreted: -1
                        // goes out as 0xFF.
                        case "System.Byte":
                        case "System.SByte":
                            stream.WriteByte(msg[i] is sbyte ? (byte)(sbyte)msg[i] : (byte)msg[i]);
                            break;
                        case "System.Int16":
                            // Two bytes for each 16-bit value; (short)-2 becomes FE FF on a
                            // little-endian host.
                            bb = BitConverter.GetBytes((short)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        case "System.UInt16":
                            bb = BitConverter.GetBytes((ushort)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        case "System.Int32":
                            bb = BitConverter.GetBytes((int)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            data = stream.ToArray();
                            break;
                        case "System.UInt32":
                            bb = BitConverter.GetBytes((uint)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        // Eight bytes for each 64-bit value.
                        case "System.Int64":
                            bb = BitConverter.GetBytes((long)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        case "System.UInt64":
                            bb = BitConverter.GetBytes((ulong)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        // A char goes out as its two-byte UTF-16 code unit, not as an ASCII byte.
                        case "System.Char":
                            bb = BitConverter.GetBytes((char)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        // IEEE 754 single precision, four bytes.
                        case "System.Single":
                            bb = BitConverter.GetBytes((float)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        // IEEE 754 double precision, eight bytes.
                        case "System.Double":
                            bb = BitConverter.GetBytes((double)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        // GetBytes(bool) yields one byte: 1 for true, 0 for false.
                        case "System.Boolean":
                            bb = BitConverter.GetBytes((bool)msg[i]);
                            stream.Write(bb, 0, bb.Length);
                            break;
                        // Strings are ASCII-encoded behind a four-byte byte count, with no
                        // terminator added. Characters outside ASCII become '?', and "ab" is sent
                        // as 02 00 00 00 61 62.
                        case "System.String":
                            temp = Encoding.ASCII.GetBytes((string)msg[i]);
                            stream.Write(BitConverter.GetBytes(temp.Length), 0, 4);
                            stream.Write(temp, 0, temp.Length);
                            break;
                        // Byte arrays send their length in bytes, then the raw bytes unchanged.
                        case "System.Byte[]":
                        case "System.SByte[]":
                            var bytes = (byte[])msg[i];
                            temp = BitConverter.GetBytes(bytes.Length);
                            stream.Write(temp, 0, temp.Length);
                            stream.Write(bytes, 0, bytes.Length);
                            break;
                        // Each numeric array sends its element count, not its byte size, then
                        // every element in its scalar form. Int16[] {1, 2} becomes 02 00 00 00 01
                        // 00 02 00 on a little-endian host.
                        case "System.Int16[]":
                            var shorts = (Int16[])msg[i];
                            temp = BitConverter.GetBytes(shorts.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < shorts.Length; j++)
                            {
                                bb = BitConverter.GetBytes(shorts[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        case "System.UInt16[]":
                            var ushorts = (UInt16[])msg[i];
                            temp = BitConverter.GetBytes(ushorts.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < ushorts.Length; j++)
                            {
                                bb = BitConverter.GetBytes(ushorts[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        case "System.Int32[]":
                            var ints = (Int32[])msg[i];
                            temp = BitConverter.GetBytes(ints.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < ints.Length; j++)
                            {
                                bb = BitConverter.GetBytes(ints[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        case "System.UInt32[]":
                            var uints = (UInt32[])msg[i];
                            temp = BitConverter.GetBytes(uints.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < uints.Length; j++)
                            {
                                bb = BitConverter.GetBytes(uints[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        case "System.Int64[]":
                            var longs = (Int64[])msg[i];
                            temp = BitConverter.GetBytes(longs.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < longs.Length; j++)
                            {
                                bb = BitConverter.GetBytes(longs[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        case "System.UInt64[]":
                            var ulongs = (UInt64[])msg[i];
                            temp = BitConverter.GetBytes(ulongs.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < ulongs.Length; j++)
                            {
                                bb = BitConverter.GetBytes(ulongs[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        // Char arrays send two bytes per element, UTF-16 code units as for a
                        // single char, unlike strings.
                        case "System.Char[]":
                            var chars = (Char[])msg[i];
                            temp = BitConverter.GetBytes(chars.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < chars.Length; j++)
                            {
                                bb = BitConverter.GetBytes(chars[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        case "System.Single[]":
                            var floats = (float[])msg[i];
                            temp = BitConverter.GetBytes(floats.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < floats.Length; j++)
                            {
                                bb = BitConverter.GetBytes(floats[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        case "System.Double[]":
                            var doubles = (double[])msg[i];
                            temp = BitConverter.GetBytes(doubles.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < doubles.Length; j++)
                            {
                                bb = BitConverter.GetBytes(doubles[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        // Boolean arrays take one byte per element after the count.
                        case "System.Boolean[]":
                            var bools = (bool[])msg[i];
                            temp = BitConverter.GetBytes(bools.Length);
                            stream.Write(temp, 0, temp.Length);
                            for (int j = 0; j < bools.Length; j++)
                            {
                                bb = BitConverter.GetBytes(bools[j]);
                                stream.Write(bb, 0, bb.Length);
                            }
                            break;
                        // Any other type, such as a List or a jagged array, stops serialization
                        // with UnsupportedType before anything is sent.
                        default:
                            throw new ClientBridgeException((int)ClientBridgeErrorCode.UnsupportedType);
                    }
                }
                // Returns to the reserved slot to write the payload length, meaning everything
                // after the first eight bytes.
                stream.Position = (long)4;
                // Trace {function id, (int)5, "ab"}: 4 id bytes, 4 reserved, 4 for the int and 4+2
                // for the string make 18 bytes, so 10 is written. With only the id, the stream is
                // 4 bytes long, 0 is written, and that write extends the stream to 8 bytes.
                temp = BitConverter.GetBytes(stream.Length > 8 ? (int)stream.Length - 8 : 0);
                stream.Write(temp, 0, temp.Length);
                stream.Flush();
                // ToArray returns the whole buffer regardless of the current position, so the
                // bytes after the patched slot are kept.
                data = stream.ToArray();
            }
        }

        /// <summary>
        /// method for deserialization: takes transferred bytes[] data and
        /// converts it into generic object for result. handles every
        /// used types of data
        /// </summary>
        /// <param name="data">data to convert from</param>
        /// <param name="types">params of convert from</param>
        /// <param name="msg">object[] param</param>
        /// <param name="manager">responsible manager</param>
        private static void B2O(byte[] data, Type[] types, out object[] msg, DeviceManager manager)
        {
            // All decoding is done by ReadTypedResponse; this method only forwards to it.
            ReadTypedResponse(data, types, out msg, manager);
        }

        /// <summary>
        /// reads an array element count and checks that the elements fit in the remaining data
        /// </summary>
        private static int ReadArrayCount(byte[] data, int offset, int elementSize)
        {
            // The count sits at offset, and its elements must fit after its four bytes. Example:
            // 20-byte data, offset 8 and Int32 elements leave (20 - 8 - 4) / 4 = 2, so counts 0 to
            // 2 pass, while 3 or a negative count throws InvalidMessage before any array is
            // allocated. Offset is not advanced here; callers step past the count themselves.
            var count = BitConverter.ToInt32(data, offset);
            if (count < 0 || count > (data.Length - offset - sizeof(Int32)) / elementSize)
            {
                throw new ClientBridgeException((int)ClientBridgeErrorCode.InvalidMessage);
            }
            return count;
        }

        /// <summary>
        /// Decodes a reply laid out as a 4-byte status, a 4-byte payload length and the payload. It
        /// returns msg with the status at index 0 and one decoded value per entry of types after
        /// it. Values are read back to back with no padding, so types must list the reply's fields
        /// in order and with the sender's exact types.
        /// </summary>
        private static void ReadTypedResponse(byte[] data, Type[] types, out object[] msg, DeviceManager manager)
        {
            var offset = 0;
            var len = 0;
            int i = 0;
            Int32 errorSource = 0;
            // One slot per requested type plus the status slot; with null types only the status is
            // returned.
            msg = new object[(types != null ? types.Length : 0) + 1];
            // These header reads run before the try below, so a reply shorter than eight bytes
            // throws BitConverter's ArgumentException directly rather than InvalidMessage.
            var err = BitConverter.ToInt32(data, offset);
            errorSource = err;
            // Zero means success. A nonzero code that ServerErrors.IsError flags throws here. Any
            // other nonzero code is returned in msg[0], and decoding continues.
            if (err != 0 && ServerErrors.IsError(errorSource))
            {
                // This function may throw ServerBridgeException
                throw new ServerBridgeException(errorSource, manager);
            }
            msg[i++] = errorSource;

            offset += sizeof(Int32);
            len = BitConverter.ToInt32(data, offset);
            // The length must match the payload exactly: a 20-byte reply needs 12 here, and any
            // mismatch, larger or smaller, is InvalidMessage.
            if (len != data.Length - 2 * sizeof(Int32))
            {
                throw new ClientBridgeException((int)ClientBridgeErrorCode.InvalidMessage);
            }
            // An empty payload returns at once and leaves every typed slot null, even if types
            // asked for values.
            if (len == 0)
            {
                return;
            }

            offset += sizeof(Int32);
            // With no types, nothing is decoded and the payload is ignored.
            if (types == null)
            {
                return;
            }
            try
            {
                // i starts at 1 because msg[0] holds the status, so types[i - 1] pairs with
                // msg[i]. A read past the end of data throws, and the catch turns that into
                // InvalidMessage. Bytes left after the last type are ignored.
                for (; i < msg.Length; i++)
                {
                    var type = types[i - 1].FullName;
                    int bytesCount;
                    switch (type)
                    {
                        case "System.Byte":
                            // Single bytes are indexed directly; an index past the end throws
                            // IndexOutOfRangeException, which is reported as InvalidMessage.
                            msg[i] = data[offset];
                            offset += sizeof(Byte);
                            break;
                        case "System.SByte":
                            msg[i] = (SByte)data[offset];
                            offset += sizeof(Byte);
                            break;
                        case "System.Int16":
                            msg[i] = BitConverter.ToInt16(data, offset);
                            offset += sizeof(Int16);
                            break;
                        case "System.UInt16":
                            msg[i] = BitConverter.ToUInt16(data, offset);
                            offset += sizeof(UInt16);
                            break;
                        case "System.Int32":
                            msg[i] = BitConverter.ToInt32(data, offset);
                            offset += sizeof(Int32);
                            break;
                        case "System.UInt32":
                            msg[i] = BitConverter.ToUInt32(data, offset);
                            offset += sizeof(UInt32);
                            break;
                        case "System.Int64":
                            msg[i] = BitConverter.ToInt64(data, offset);
                            offset += sizeof(Int64);
                            break;
                        case "System.UInt64":
                            msg[i] = BitConverter.ToUInt64(data, offset);
                            offset += sizeof(UInt64);
                            break;
                        case "System.Char":
                            // Chars are two-byte UTF-16 code units, the same form O2B writes.
                            msg[i] = BitConverter.ToChar(data, offset);
                            offset += sizeof(Char);
                            break;
                        case "System.Single":
                            msg[i] = BitConverter.ToSingle(data, offset);
                            offset += sizeof(Single);
                            break;
                        case "System.Double":
                            msg[i] = BitConverter.ToDouble(data, offset);
                            offset += sizeof(Double);
                            break;
                        // One byte is read, and any nonzero value reads as true.
                        case "System.Boolean":
                            msg[i] = BitConverter.ToBoolean(data, offset);
                            offset += sizeof(Byte);
                            break;
                        // A string is a 4-byte byte count followed by ASCII bytes; this count does
                        // not go through ReadArrayCount.
                        case "System.String":
                            bytesCount = BitConverter.ToInt32(data, offset);
                            offset += sizeof(Int32);
                            // Only bytesCount - 1 bytes are decoded, while offset moves by
                            // bytesCount, so the last counted byte is dropped: a count of 3 over
                            // 61 62 00 gives "ab". A count of 0 passes -1 here, which throws and
                            // surfaces as InvalidMessage.
                            msg[i] = Encoding.ASCII.GetString(data, offset, (bytesCount - 1));
                            offset += bytesCount;
                            break;
                        // Byte arrays are a 4-byte count followed by raw bytes, copied one at a
                        // time.
                        case "System.Byte[]":
                            // The count is checked against the bytes left before allocating, and
                            // offset then steps over the count field.
                            bytesCount = ReadArrayCount(data, offset, sizeof(Byte));
                            offset += sizeof(Int32);
                            var bytes = new byte[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                bytes[j] = data[offset++];
                            }
                            msg[i] = bytes;
                            break;
                        case "System.SByte[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(SByte));
                            offset += sizeof(Int32);
                            var sbytes = new SByte[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                sbytes[j] = (SByte)data[offset++];
                            }
                            msg[i] = sbytes;
                            break;
                        // Numeric arrays read a count, then that many fixed-size elements: 02 00
                        // 00 00 01 00 02 00 decodes to Int16[] {1, 2} on a little-endian host.
                        case "System.Int16[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(Int16));
                            offset += sizeof(Int32);
                            var shorts = new Int16[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                shorts[j] = BitConverter.ToInt16(data, offset);
                                offset += sizeof(Int16);
                            }
                            msg[i] = shorts;
                            break;
                        case "System.UInt16[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(UInt16));
                            offset += sizeof(Int32);
                            var ushorts = new UInt16[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                ushorts[j] = BitConverter.ToUInt16(data, offset);
                                offset += sizeof(UInt16);
                            }
                            msg[i] = ushorts;
                            break;
                        case "System.Int32[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(Int32));
                            offset += sizeof(Int32);
                            var ints = new Int32[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                ints[j] = BitConverter.ToInt32(data, offset);
                                offset += sizeof(Int32);
                            }
                            msg[i] = ints;
                            break;
                        case "System.UInt32[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(UInt32));
                            offset += sizeof(Int32);
                            var uints = new UInt32[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                uints[j] = BitConverter.ToUInt32(data, offset);
                                offset += sizeof(UInt32);
                            }
                            msg[i] = uints;
                            break;
                        case "System.Int64[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(Int64));
                            offset += sizeof(Int32);
                            var longs = new Int64[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                longs[j] = BitConverter.ToInt64(data, offset);
                                offset += sizeof(Int64);
                            }
                            msg[i] = longs;
                            break;
                        case "System.UInt64[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(UInt64));
                            offset += sizeof(Int32);
                            var ulongs = new UInt64[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                ulongs[j] = BitConverter.ToUInt64(data, offset);
                                offset += sizeof(UInt64);
                            }
                            msg[i] = ulongs;
                            break;
                        case "System.Single[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(Single));
                            offset += sizeof(Int32);
                            var floats = new float[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                floats[j] = BitConverter.ToSingle(data, offset);
                                offset += sizeof(Single);
                            }
                            msg[i] = floats;
                            break;
                        case "System.Double[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(Double));
                            offset += sizeof(Int32);
                            var doubles = new double[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                doubles[j] = BitConverter.ToDouble(data, offset);
                                offset += sizeof(double);
                            }
                            msg[i] = doubles;
                            break;
                        case "System.Char[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(Char));
                            offset += sizeof(Int32);
                            var chars = new Char[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                chars[j] = BitConverter.ToChar(data, offset);
                                offset += sizeof(Char);
                            }
                            msg[i] = chars;
                            break;
                        // Booleans take one byte each, so the count check divides by sizeof(Byte).
                        case "System.Boolean[]":
                            bytesCount = ReadArrayCount(data, offset, sizeof(Byte));
                            offset += sizeof(Int32);
                            var bools = new bool[bytesCount];
                            for (int j = 0; j < bytesCount; j++)
                            {
                                bools[j] = BitConverter.ToBoolean(data, offset);
                                offset += sizeof(Byte);
                            }
                            msg[i] = bools;
                            break;
                        // A type without a case throws UnsupportedType, which the first catch
                        // passes on unchanged.
                        default:
                            throw new ClientBridgeException((int)ClientBridgeErrorCode.UnsupportedType);
                    }
                }
            }
            catch (ClientBridgeException)
            {
                // Errors already raised here, UnsupportedType or InvalidMessage from
                // ReadArrayCount, keep their own code rather than being wrapped.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure inside the loop, such as an out-of-range read from a truncated
                // or mis-typed payload, becomes InvalidMessage, with the original exception kept
                // as the inner exception.
                throw new ClientBridgeException((int)ClientBridgeErrorCode.InvalidMessage, e);
            }
        }
        #endregion

        /// <summary>
        /// LxiStream's constructors create this with their manager and then set NextFilter to the
        /// stream, which must be done before any message is sent.
        /// </summary>
        internal TransferFilter(DeviceManager manager = null)
        {
            this.manager = manager;
        }

        #region Members of IObjectsFilter

        /// <summary>
        /// method that calls next filter (IBytesFilter)
        /// with serialized oblect that should be transfered
        /// </summary>
        /// <param name="msg">object[] param</param>
        public void WriteMessage(object[] msg)
        {
            byte[] tempbuf = null;
            // Serialization runs first, so an unsupported type throws before any byte reaches the
            // stream. If NextFilter was never set, the next line throws NullReferenceException.
            O2B(msg, out tempbuf);
            ((IBytesFilter)nextf).WriteMessage(tempbuf);
        }

        /// <summary>
        /// method that calls next filter (IBytesFilter)
        /// and takes answer that should be deserialized
        /// </summary>
        public object[] ReadResponse(Type[] types)
        {
            object[] result = null;
            // Uses the IBytesFilter ReadResponse, which LxiStream fills in 1024-byte blocks while
            // data is available, rather than ReadResponseEx. ReadTypedResponse then checks the
            // status inside those bytes.
            B2O(((IBytesFilter)nextf).ReadResponse(), types, out result, manager);
            return result;
        }

        /// <summary>
        /// property NextFilter that gets or sets next filter
        /// </summary>
        public IFilter NextFilter
        {
            get { return nextf; }
            set
            {
                // Null throws ArgumentNullException, and a value that is not an IBytesFilter
                // throws InvalidCastException with a resource message, so nextf only ever holds a
                // byte filter.
                if (value != null)
                {
                    var filter = value as IBytesFilter;
                    if (filter != null)
                        nextf = filter;
                    else
                        throw new InvalidCastException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ResEmIncorrectObjectType, "IBytesFilter"));
                }
                else
                    throw new ArgumentNullException("value");
            }
        }

        /// <summary>
        /// property PreviousFilter that gets or sets previous filter
        /// </summary>
        public IFilter PreviousFilter
        {
            get { return previousf; }
            set
            {
                // Unlike NextFilter, null is accepted here and makes this filter the chain head; a
                // non-null value must be an IObjectsFilter, or InvalidCastException is thrown.
                if (value != null)
                {
                    var filter = value as IObjectsFilter;
                    if (filter != null)
                        previousf = filter;
                    else
                        throw new InvalidCastException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ResEmIncorrectObjectType, "IObjectsFilter"));
                }
                else
                    previousf = value;
            }
        }
        #endregion
    }
}

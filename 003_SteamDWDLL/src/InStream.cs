/*
 * Growable big-endian byte writer used to build outgoing messages. Each write first checks the
 * hard 64000-byte limit and then grows the array before storing bytes and advancing _pointer.
 * Strings are written as a 2-byte length followed by UTF-8 bytes. The indexed WriteInt and
 * WriteShort overwrite earlier bytes without moving _pointer, which Message uses to patch a length
 * into the header after the body is written.
 */
using System;
using System.Text;

namespace SteamDWDLL
{
    public class InStream : BaseStream
    {
        /// <summary>
        /// Hard ceiling on the total bytes written; it is separate from _capacity, which is only
        /// the current array size.
        /// </summary>
        protected int _limitsize;
        protected int _capacity;     //流容量

        /**
         * 构造函数
         */
        public InStream()
        {
            this._pointer = 0;
            // Starts with 32 bytes of space and a 64000-byte limit; the array grows on demand in
            // expand.
            this._limitsize = 64000;
            this._capacity = 32;
            this._stream = new byte[_capacity];
        }

        /**
         * 写guid
         */
        public void WriteGuid(Guid v)
        {
            // Guid bytes come from Guid.ToByteArray, which OutStream.ReadGuid reverses with the
            // Guid(byte[]) constructor, so this field does not use the big-endian order of the
            // numeric writes.
            checkOverflow(16);
            expand(16);
            // put copies at _pointer without advancing it, so the pointer is moved by hand
            // afterwards.
            put(v.ToByteArray());
            _pointer += 16;
        }

        /**
         * 写4字节int
         */
        public void WriteInt(int value)
        {
            checkOverflow(4);
            expand(4);
            // Most significant byte first, so 0x01020304 is stored as 01 02 03 04.
            _stream[_pointer++] = (byte)((value >> 24) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 16) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 8) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 0) & 0xFF);
        }

        /**
         * 写4字节int
         */
        public void WriteInt(int index, int value)
        {
            checkOverflow(4);
            expand(4);
            // Writes at a caller-given position and leaves _pointer unchanged; the index must
            // point inside bytes already written.
            _stream[index] = (byte)((value >> 24) & 0xFF);
            _stream[index + 1] = (byte)((value >> 16) & 0xFF);
            _stream[index + 2] = (byte)((value >> 8) & 0xFF);
            _stream[index + 3] = (byte)((value >> 0) & 0xFF);
        }

        /**
         * 写double
         */
        public void WriteDouble(double v)
        {
            checkOverflow(8);
            expand(8);
            // Stores the raw IEEE 754 bit pattern as a big-endian long, which ReadDouble turns
            // back into the same double.
            long lv = BitConverter.DoubleToInt64Bits(v);
            WriteLong(lv);
        }

        /**
         * 写8字节long
         */
        public void WriteLong(long value)
        {
            checkOverflow(8);
            expand(8);
            _stream[_pointer++] = (byte)((value >> 56) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 48) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 40) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 32) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 24) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 16) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 8) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 0) & 0xFF);
        }

        /**
         * 写1字节
         */
        public void WriteSByte(sbyte value)
        {
            checkOverflow(1);
            expand(1);
            _stream[_pointer++] = (byte)value;
        }

        /**
         * 写1字节
         */
        public void WriteByte(byte value)
        {
            checkOverflow(1);
            expand(1);
            _stream[_pointer++] = value;
        }

        /**
         * 写2个字节
         */
        public void WriteShort(short value)
        {
            checkOverflow(2);
            expand(2);
            _stream[_pointer++] = (byte)((value >> 8) & 0xFF);
            _stream[_pointer++] = (byte)((value >> 0) & 0xFF);
        }

        /**
         * 写2个字节
         */
        public void WriteShort(int index, short value)
        {
            checkOverflow(2);
            expand(2);
            _stream[index] = (byte)((value >> 8) & 0xFF);
            _stream[index + 1] = (byte)((value >> 0) & 0xFF);
        }

        /**
         * 写字符串 
         */
        public void WriteString(string v)
        {
            // A null string is written as a length of zero, so the reader gets back an empty
            // string rather than null.
            if (v == null)
            {
                checkOverflow(2);
                expand(2);
                WriteShort(0);
                return;
            }
            byte[] buf = utf8.GetBytes(v);
            // The limit applies to the encoded byte count; longer strings throw
            // InvalidStringException before anything is written.
            if (buf.Length > MAX_STRING_SIZE)
                throw new InvalidStringException("Write string : \"" + v + "\"");
            else {
                checkOverflow(buf.Length + 4);
                expand(buf.Length + 4);
                int length = buf.Length;
                // The 2-byte length prefix comes first, then the raw UTF-8 bytes are copied after
                // it.
                WriteShort((short)length);
                put(buf);
                _pointer += buf.Length;
            }
        }

        /**
         * 写字节数组
         */
        public void WriteBytes(byte[] data)
        {
            // Writes one byte at a time, so the limit check and any growth happen on every byte.
            for (int i = 0; i < data.Length; i++)
            {
                WriteByte(data[i]);
            }
        }

        public void WriteBool(bool data)
        {
            // True is stored as 1 and false as 0.
            if (data)
                WriteByte(1);
            else
                WriteByte(0);
        }

        protected void put(byte[] arr)
        {
            System.Buffer.BlockCopy(arr, 0, _stream, _pointer, arr.Length);
        }

        protected void checkOverflow(int size)
        {
            // Throws OutOfBoundException before any byte is written, so a failed write leaves the
            // stream unchanged.
            if (_pointer + size > _limitsize)
                throw new OutOfBoundException();
        }

        /**
         * 扩容字节流
         */
        protected void expand(int size)
        {
            // Growth doubles the capacity below 1024 and adds 1024 above it; if that is still too
            // small, it jumps straight to the needed size. For example, with capacity 32 and a
            // 100-byte write at position 0, the capacity doubles to 64, which is below 100, so it
            // becomes 100.
            int realsize = _pointer + size;
            if (realsize > _capacity)
            {
                if (_capacity < 1024)
                    _capacity += _capacity;
                else
                    _capacity += 1024;
                if (_capacity < realsize)
                    _capacity = realsize;
                byte[] newarray = new byte[_capacity];
                // Only the written prefix is carried over into the new array.
                if (_pointer > 0)
                    System.Buffer.BlockCopy(_stream, 0, newarray, 0, _pointer);
                _stream = newarray;
            }
        }
    }
}

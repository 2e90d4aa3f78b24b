/*
 * Big-endian reader over a byte array supplied by the caller, mirroring the formats written by
 * InStream. Each read checks that enough bytes remain against _size and throws OutOfBoundException
 * before it moves _pointer. Strings are read as a 2-byte length followed by UTF-8 bytes, decoded
 * through a scratch buffer that is kept between calls.
 */
using System;
using System.Text;

namespace SteamDWDLL
{
    public class OutStream : BaseStream
    {
        protected int _size;
        /// <summary>
        /// Scratch buffer reused across ReadString calls; it only grows, and is reallocated when a
        /// longer string arrives.
        /// </summary>
        protected byte[] _stringBytes;

        public OutStream(byte[] stream) {
            // The caller's array is used directly, and reading starts at offset 0.
            this._stream = stream;
            this._pointer = 0;
            this._size = stream.Length;
        }

        public int getRemain()
        {
            return _size - _pointer;
        }

        public Guid ReadGuid()
        {
            byte[] arraybyte = new byte[16];
            get(arraybyte,16);
            Guid guid = new Guid(arraybyte);
            return guid;
        }

        public int ReadInt()
        {
            checkUnderflow(4);
    	    int ch = 0;
            // Each byte is masked to 0-255 before shifting, then the bytes are combined most
            // significant first.
            ch = ((_stream[_pointer++] & 255) << 24) | ((_stream[_pointer++] & 255) << 16) | ((_stream[_pointer++] & 255) << 8) | ((_stream[_pointer++] & 255) << 0);
            return ch;
        }

        public long ReadLong()
        {
            checkUnderflow(8);
            long ch = 0;
            ch = (((long)_stream[_pointer++] & 255) << 56) | (((long)_stream[_pointer++] & 255) << 48) | (((long)_stream[_pointer++] & 255) << 40) | (((long)_stream[_pointer++] & 255) << 32) | (((long)_stream[_pointer++] & 255) << 24) | (((long)_stream[_pointer++] & 255) << 16) | (((long)_stream[_pointer++] & 255) << 8) | (((long)_stream[_pointer++] & 255) << 0);
            return ch;
        }

        public short ReadShort()
        {
            checkUnderflow(2);
            int ch;
            short sh;
            ch = (_stream[_pointer++] & 255) << 8;
            // The two bytes are combined in an int and then cast, so bytes FF FE read as -2.
            sh = (short)(ch | (_stream[_pointer++] & 255));
            return sh;
        }

        public double ReadDouble()
        {
            long n = ReadLong();
            double v = BitConverter.Int64BitsToDouble(n);
            return v;
        }

        public byte ReadByte()
        {
            checkUnderflow(1);
            byte v;
            v = _stream[_pointer++];
            return v;
        }

        public sbyte ReadSByte()
        {
            checkUnderflow(1);
            sbyte sb;
            sb = (sbyte)_stream[_pointer++];
            return sb;
        }

        public bool ReadBool()
        {
            // Only a byte equal to 1 counts as true; any other value reads as false.
            return get() == 1;
        }

        public string ReadString()
        {
            checkUnderflow(2);
            // The length is read as a signed short; zero returns an empty string without touching
            // the buffer.
            int n = ReadShort();
            if (n > MAX_STRING_SIZE)
            {
                throw new InvalidStringException("Read string length = " + n);
            }
            if (n == 0) return "";
            if (_stringBytes == null || n > _stringBytes.Length)
            {
                _stringBytes = new byte[n];
            }
            get(_stringBytes, n);
            // Decodes only the first n bytes, because the reused buffer may be longer than this
            // string.
            return utf8.GetString(_stringBytes, 0, n);
        }

        protected byte get()
        {
            checkUnderflow(1);
            return (byte)_stream[_pointer++];
        }

        protected void get(byte[] b, int length)
        {
            checkUnderflow(length);
            System.Buffer.BlockCopy(_stream, _pointer, b, 0, length);
            _pointer += length;
        }

        protected void checkUnderflow(int size)
        {
            // The check runs before the pointer moves, so a failed read leaves the position
            // unchanged.
            if (_pointer + size > _size)
                throw new OutOfBoundException();
        }
    }
}

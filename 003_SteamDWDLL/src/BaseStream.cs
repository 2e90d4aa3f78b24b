/*
 * Base for the binary stream classes: it holds a byte array and a position that serves as the
 * write length for the writer and the read offset for the reader.
 */
using System.Text;

namespace SteamDWDLL
{
    public abstract class BaseStream
    {
        protected byte[] _stream;
        protected int _pointer;

        /// <summary>
        /// Encodes UTF-8 with no byte-order mark and throws on invalid bytes; the string size limit
        /// counts encoded bytes, not characters.
        /// </summary>
        public static UTF8Encoding utf8 = new UTF8Encoding(false, true);
        public static int MAX_STRING_SIZE = 4096; // 消息字符串最大长度

        public byte[] GetByteStream()
        {
            // Returns a fresh copy of only the first _pointer bytes, so unused capacity is not
            // included.
            byte[] newstream = new byte[_pointer];
            if (_pointer > 0)
            {
                System.Buffer.BlockCopy(_stream, 0, newstream, 0, _pointer);
            }
            return newstream;
        }

        /**
         * 获得字节流大小
         */
        public virtual int GetSize()
        {
            return _pointer;
        }
    }
}

/*
 * A growable byte queue with separate read and write positions, holding received socket bytes
 * until whole frames can be taken out.
 */
using System;

namespace VALBEZA
{
    public class __Buffer
    {
        private byte[] buffer = new byte[1024];
        private int readIndex;
        private int writeIndex;

        public void Write(byte[] bytes, int size)
        {

            if (this.buffer.Length < this.writeIndex + size)
            {
                // Grows to twice the old size plus the incoming size, without compacting: length
                // 1024, writeIndex 1000 and size 512 give 2560.
                byte[] newBuffer = new byte[this.buffer.Length * 2 + size];
                Buffer.BlockCopy(this.buffer, 0, newBuffer, 0, this.buffer.Length);
                this.buffer = newBuffer;
            }
            Buffer.BlockCopy(bytes, 0, this.buffer, this.writeIndex, size);
            this.writeIndex += size;
        }

        public void RemoveBytes(byte[] bytes, int length)
        {
            Buffer.BlockCopy(this.buffer, this.readIndex, bytes, 0, length);
            this.readIndex += length;
            // Positions reset only when every byte has been consumed; otherwise consumed space at
            // the front is not reused.
            if (this.readIndex == this.writeIndex)
            {
                this.readIndex = 0;
                this.writeIndex = 0;
            }
        }

        public short ReadShort()
        {

            short num = (short)(((this.buffer[this.readIndex] & 0xFF) << 8) | this.buffer[this.readIndex + 1] & 0xFF);
            return num;
        }

        /// <summary>
        /// Peeks a big-endian value without advancing readIndex; the caller must make sure four
        /// unread bytes exist.
        /// </summary>
        public int ReadInt()
        {
            int ret = ((this.buffer[this.readIndex + 0] & 0xFF) << 24) |
                        ((this.buffer[this.readIndex + 1] & 0xFF) << 16) |
                        ((this.buffer[this.readIndex + 2] & 0xFF) << 8) | (this.buffer[this.readIndex + 3] & 0xFF);

            return ret;
        }

        public int GetLength()
        {

            return this.writeIndex - this.readIndex;
        }


        /// <summary>
        /// Returns the internal array itself, including consumed bytes and unused capacity.
        /// </summary>
        public byte[] GetBytes()
        {
            return this.buffer;
        }
    }
}

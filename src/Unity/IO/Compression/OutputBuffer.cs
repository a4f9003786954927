using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Writes bits and bytes into a byte array in deflate's order: bits least significant first,
    /// 16-bit values little-endian.
    /// </summary>
    internal class OutputBuffer
    {
        private readonly byte[] byteBuffer;
        private int pos;
        private uint bitBuf;
        private int bitCount;

        public OutputBuffer(byte[] output)
        {
            byteBuffer = output;
        }

        public int BytesWritten { get { return pos; } }

        public int FreeBytes { get { return byteBuffer.Length - pos; } }

        /// <summary>Bits written but not yet stored as a whole byte.</summary>
        public int BitsInBuffer { get { return bitCount; } }

        public void WriteBits(int n, uint bits)
        {
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        /// <summary>Pads the pending bits with zeros to a whole byte and stores it.</summary>
        public void FlushBits()
        {
            if (bitCount > 0)
            {
                byteBuffer[pos++] = (byte)bitBuf;
            }
            bitBuf = 0;
            bitCount = 0;
        }

        public void WriteUInt16(ushort value)
        {
            byteBuffer[pos++] = (byte)value;
            byteBuffer[pos++] = (byte)(value >> 8);
        }

        public void WriteBytes(byte[] array, int offset, int count)
        {
            Array.Copy(array, offset, byteBuffer, pos, count);
            pos += count;
        }
    }
}

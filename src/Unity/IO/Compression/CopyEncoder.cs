using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Writes one stored (uncompressed) deflate block: a 3-bit header, byte alignment, LEN, its
    /// complement NLEN, then the raw bytes.
    /// </summary>
    internal class CopyEncoder
    {
        private const int PaddingSize = 5; // Padding to sometimes guarantee at least 1 byte fits in the end of the buffer
        private const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder() { }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int count = 0;
            if (input != null)
            {
                // Free space minus padding and minus pending bits, each bit counted as a byte to
                // stay on the safe side.
                count = Math.Min(input.Count, (output.FreeBytes - PaddingSize) - output.BitsInBuffer);
                // The cap of 65531 keeps LEN within 16 bits.
                if (count > (MaxUncompressedBlockSize - PaddingSize))
                {
                    count = (MaxUncompressedBlockSize - PaddingSize);
                }
            }

            if (isFinal)
            {
                // The low bit is BFINAL and the next two bits 00 mark a stored block.
                output.WriteBits(3, 1); //Final block, Block Type 0
            }
            else
            {
                output.WriteBits(3, 0); //Block Type 0
            }

            // Stored data must start on a byte boundary.
            output.FlushBits();

            WriteLenNLen((ushort)count, output);
            // With null input or no room, an empty block with LEN 0 is still written.
            if ((input != null) && count > 0)
            {       //Write the bytes and consume them from the input
                output.WriteBytes(input.Buffer, input.StartIndex, count);
                input.ConsumeBytes(count);
            }
        }

        private void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // NLEN is the one's complement of LEN: LEN 5 (0x0005) gives 0xFFFA.
            output.WriteUInt16((ushort)~len);
        }
    }
}

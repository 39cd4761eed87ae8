/*
 * Holds an image's width, height, row step, depth, channel count and a raw pointer to its pixel
 * bytes, with the fields kept in their declared order in memory.
 */
using System.Runtime.InteropServices;

namespace ImageProcessingTest
{
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct TMatrix
    {
        public int Width;
        public int Height;
        public int WidthStep;
        public IS_DEPTH Depth;
        public int Channel;
        /// <summary>
        /// Only the pointer is stored; nothing here allocates or frees the bytes it points to.
        /// </summary>
        public byte* Data;

        public TMatrix(int Width, int Height, int WidthStep, IS_DEPTH Depth, int Channel, byte* Data)
        {
            this.Width = Width;
            this.Height = Height;
            this.WidthStep = WidthStep;
            this.Depth = Depth;
            this.Channel = Channel;
            this.Data = Data;
        }
    }
}

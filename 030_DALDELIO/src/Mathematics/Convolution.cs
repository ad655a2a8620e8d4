using System;

namespace DALDELIO.Mathematics
{
    /// <summary>
    /// A convolution kernel: integer weights, a divider and a bias applied to
    /// a window of 24 bits pixels.
    /// </summary>
    public class Convolution
    {
        private int[,] m_kernel;
        private int m_divider = 1;
        private int m_biais = 0;

        /// <summary>
        /// A 3x3 kernel of zeros, divider 1 and bias 0.
        /// </summary>
        public Convolution() : this(3, 3, 0)
        {
        }

        public Convolution(int rows, int cols, int value)
        {
            m_kernel = new int[rows, cols];
            Fill(value);
        }

        public int this[int row, int col]
        {
            get { return m_kernel[row, col]; }
            set { m_kernel[row, col] = value; }
        }

        public int Divider
        {
            get { return m_divider; }
            set { m_divider = value; }
        }

        public int Biais
        {
            get { return m_biais; }
            set { m_biais = value; }
        }

        public void Fill(int value)
        {
            for (int row = 0; row < m_kernel.GetLength(0); row++)
                for (int col = 0; col < m_kernel.GetLength(1); col++)
                    m_kernel[row, col] = value;
        }

        public Convolution Clone()
        {
            Convolution conv = (Convolution)MemberwiseClone();
            conv.m_kernel = (int[,])m_kernel.Clone();
            return conv;
        }

        /// <summary>
        /// Applies the kernel to one channel of the window whose top left pixel
        /// is at window (3 bytes a pixel, stride bytes a row): the weighted sum
        /// divided by Divider plus Biais, clamped to 0..255.
        /// </summary>
        public unsafe byte GetByte(byte* window, int channel, int stride)
        {
            int sum = 0;
            for (int row = 0; row < m_kernel.GetLength(0); row++)
                for (int col = 0; col < m_kernel.GetLength(1); col++)
                    sum += m_kernel[row, col] * window[row * stride + col * 3 + channel];

            return (byte)Math.Min(255, Math.Max(0, sum / m_divider + m_biais));
        }
    }
}

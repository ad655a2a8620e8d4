/*
 * Sets up a 3x3 kernel with 1 2 1 on the top row, zeros in the middle and -1 -2 -1 at the bottom,
 * taking the difference between the rows above and below; Divider 1, Biais 0.
 */
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing.Imaging
{
    public class IFTEdgeDetectionSobelGy : DALDELIO.Drawing.Imaging.IFConvolution
    {
        public IFTEdgeDetectionSobelGy()
            : base("Edge detection - Sobel/Gy")
        {
            // Initialisation de la matrice de convolution
            m_conv = new DALDELIO.Mathematics.Convolution();
            m_conv.Divider = 1;
            m_conv.Biais = 0;
            m_conv[0, 0] = 1; m_conv[0, 1] = 2; m_conv[0, 2] = 1;
            m_conv[1, 0] = 0; m_conv[1, 1] = 0; m_conv[1, 2] = 0;
            m_conv[2, 0] = -1; m_conv[2, 1] = -2; m_conv[2, 2] = -1;
        }
    }
}

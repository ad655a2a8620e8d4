/*
 * Clears the 3x3 kernel to 0, then puts -2 on the four edge-centre cells and 11 at the centre; the
 * weights total 11 - 8 = 3, the Divider, with Biais 0.
 */
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing.Imaging
{
    public class IFTSharpen : DALDELIO.Drawing.Imaging.IFConvolution
    {
        public IFTSharpen()
            : base("Sharpen")
        {
            // Initialisation de la matrice de convolution
            m_conv = new DALDELIO.Mathematics.Convolution();
            m_conv.Fill(0);
            m_conv.Divider = 3;
            m_conv.Biais = 0;
            m_conv[0, 1] = -2;
            m_conv[1, 0] = -2;
            m_conv[1, 1] = 11;
            m_conv[1, 2] = -2;
            m_conv[2, 1] = -2;
        }
    }
}

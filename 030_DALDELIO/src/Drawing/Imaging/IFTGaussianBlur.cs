/*
 * Sets up a 3x3 kernel of 1 2 1 / 2 4 2 / 1 2 1, with the corners keeping the Fill value 1; the
 * weights total 16, the same value as Divider, with Biais 0.
 */
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing.Imaging
{
    public class IFTGaussianBlur : DALDELIO.Drawing.Imaging.IFConvolution
    {
        public IFTGaussianBlur()
            : base("Gaussian blur")
        {
            // Initialisation de la matrice de convolution
            m_conv = new DALDELIO.Mathematics.Convolution();
            m_conv.Fill(1);
            m_conv.Divider = 16;
            m_conv.Biais = 0;
            m_conv[0, 1] = 2;
            m_conv[1, 0] = 2;
            m_conv[1, 1] = 4;
            m_conv[1, 2] = 2;
            m_conv[2, 1] = 2;
        }
    }
}

/*
 * Sets up a 3x3 kernel that keeps -1 from Fill in the four corners, with 0 on the edge centres and
 * 4 in the middle, so the weights total 0; Divider 3, Biais 127.
 */
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing.Imaging
{
    public class IFTEmbossLaplacian : DALDELIO.Drawing.Imaging.IFConvolution
    {
        public IFTEmbossLaplacian()
            : base("Emboss laplacian")
        {
            // Initialisation de la matrice de convolution
            m_conv = new DALDELIO.Mathematics.Convolution();
            m_conv.Fill(-1);
            m_conv.Divider = 3;
            m_conv.Biais = 127;
            m_conv[0, 1] = 0;
            m_conv[1, 0] = 0;
            m_conv[1, 1] = 4;
            m_conv[1, 2] = 0;
            m_conv[2, 1] = 0;
        }
    }
}

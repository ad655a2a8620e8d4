/*
 * Sets -1 in the eight outer cells of the 3x3 kernel and 9 at the centre, so the weights total 1,
 * matching Divider 1; Biais 0.
 */
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing.Imaging
{
    public class IFTMeanRemoval : DALDELIO.Drawing.Imaging.IFConvolution
    {
        public IFTMeanRemoval()
            : base("Mean removal")
        {
            // Initialisation de la matrice de convolution
            m_conv = new DALDELIO.Mathematics.Convolution();
            m_conv.Fill(-1);
            m_conv.Divider = 1;
            m_conv.Biais = 0;
            m_conv[1, 1] = 9;
        }
    }
}

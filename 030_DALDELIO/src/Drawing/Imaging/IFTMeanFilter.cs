/*
 * Fills all nine cells of the 3x3 kernel with 1 and sets Divider to 9, the sum of those weights,
 * with Biais 0.
 */
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing.Imaging
{
    public class IFTMeanFilter : DALDELIO.Drawing.Imaging.IFConvolution
    {
        public IFTMeanFilter()
            : base("Mean filter")
        {
            // Initialisation de la matrice de convolution
            m_conv = new DALDELIO.Mathematics.Convolution();
            m_conv.Fill(1);
            m_conv.Divider = 9;
            m_conv.Biais = 0;
        }
    }
}

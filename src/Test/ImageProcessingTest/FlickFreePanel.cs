using System.Windows.Forms;

namespace ImageProcessingTest
{
    public class FlickFreePanel : Panel
    {
        public FlickFreePanel()
        {
            this.DoubleBuffered = true;
        }
    }
}

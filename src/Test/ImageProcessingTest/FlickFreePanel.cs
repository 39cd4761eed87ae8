using System.Windows.Forms;

namespace ImageProcessingTest
{
    public class FlickFreePanel : Panel
    {
        public FlickFreePanel()
        {
            this.DoubleBuffered = true;
        }

        // Mono's double buffer leaves a panel with scroll bars blank, so only a panel that doesn't scroll keeps it
        public override bool AutoScroll
        {
            get { return base.AutoScroll; }
            set
            {
                base.AutoScroll = value;
                this.DoubleBuffered = !value;
            }
        }
    }
}

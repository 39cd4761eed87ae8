/*
 * Hosts a test window that runs one ImageProcessingApi filter on a source bitmap and shows the
 * result beside it. SrcBmp and DstBmp start as copies of the same image. GetImageData locks both
 * and exposes their pixels as the Src and Dest pointers and as TMatrix views; UnlockImageData
 * releases them, so every filter call must sit between those two calls. Choosing a category fills
 * the algorithm list, choosing an algorithm sets up the parameter panels, and each parameter
 * change calls ShowProcessingResult, which parses the combo items, runs and times the filter, then
 * repaints the result canvas. The Locked flag stops bulk combo refills from rerunning the filter
 * once per change.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageProcessingTest
{
    public partial class FrmTest : Form
    {

        /// <summary>
        /// Builds the designer's controls and wires their handlers through InitializeComponent.
        /// Bitmaps, image sizes and list contents stay at their defaults until FrmTest_Load runs,
        /// so no handler that reads them may run before Load.
        /// </summary>
        public FrmTest()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reentrancy guard. While it is true, CmbName_SelectedIndexChanged and the parameter combo
        /// handlers return at once, so programmatic clearing, filling and selecting of combo items
        /// starts no filter runs. It is raised while FrmTest_Load fills the categories and for the
        /// whole body of CmbName_SelectedIndexChanged.
        /// </summary>
        private bool Locked;

        /// <summary>
        /// True for the span of ShowProcessingResult, from before the lock until after the repaint
        /// request.
        /// </summary>
        private bool Busy;
        /// <summary>
        /// Size and row stride of the source bitmap, as last read by GetImageData. Every filter
        /// call passes these values for both Src and Dest. That holds because DstBmp is always a
        /// clone of the same image as SrcBmp, so both share width, height, format and stride.
        /// </summary>
        private int ImgWidth;
        private int ImgHeight;
        private int ImgStride;
        /// <summary>
        /// Placement of the scaled image inside a 600x500 canvas. GetBestFitInfoEx writes these
        /// values and both paint handlers read them in full-preview mode. They go stale if the
        /// image changes without a call to UpdateCanvasLayer.
        /// </summary>
        private int FitX;
        private int FitY;
        private int FitWidth;
        private int FitHeight;
        /// <summary>
        /// Raw pixel pointers into the locked bitmaps. They point at valid pixel memory only
        /// between GetImageData and UnlockImageData, because Scan0 belongs to the lock that
        /// produced it.
        /// </summary>
        private unsafe byte* Src;
        private unsafe byte* Dest;
        /// <summary>
        /// Source and result images. Filters only read SrcBmp and write their output into DstBmp.
        /// CmdOpen_Click disposes and replaces both together, so they never differ in size.
        /// </summary>
        private Bitmap SrcBmp;
        private Bitmap DstBmp;
        /// <summary>
        /// TMatrix views over the same locked memory as Src and Dest. Desaturate, Invert and
        /// GammaCorrection1 use these views, passed by ref; every other filter takes the raw
        /// pointers.
        /// </summary>
        private TMatrix SrcImg;
        private TMatrix DestImg;
        /// <summary>
        /// Lock handles returned by LockBits. UnlockImageData must pass these same objects back to
        /// UnlockBits to release each bitmap.
        /// </summary>
        private BitmapData SrcBmpData;
        private BitmapData DstBmpData;

        #region
        /// <summary>
        /// Fills the category list with Locked raised. The chain of a CmbType change, a CmbName
        /// refill and a CmbName selection therefore stops before ShowProcessingResult, at a time
        /// when no bitmap exists. After both bitmaps are created from the embedded resource, Load
        /// sets up the canvases and calls CmbName_SelectedIndexChanged itself. That call builds the
        /// first algorithm's panels and draws its result.
        /// </summary>
        private void FrmTest_Load(object sender, EventArgs e)
        {
            Locked = true;
            this.CmbType.Items.Add("图像调整");
            this.CmbType.Items.Add("图像模糊");
            this.CmbType.Items.Add("图像锐化");
            this.CmbType.Items.Add("图像增强");
            this.CmbType.Items.Add("去噪专项");
            this.CmbType.Items.Add("风格化");
            this.CmbType.Items.Add("艺术");
            this.CmbType.Items.Add("像素化");
            this.CmbType.Items.Add("其他滤镜");
            // Selecting index 0 fires CmbType_SelectedIndexChanged, which fills CmbName and
            // selects its first item. Because Locked is true at this point, the resulting
            // CmbName_SelectedIndexChanged call does nothing.
            this.CmbType.SelectedIndex = 0;
            Locked = false;
            // Two separate clones of the resource image, so filter output written into DstBmp
            // leaves SrcBmp as it was.
            SrcBmp = (Bitmap)ImageProcessingTest.Properties.Resources.Test.Clone();
            DstBmp = (Bitmap)ImageProcessingTest.Properties.Resources.Test.Clone();

            // A lock followed at once by an unlock, only to load ImgWidth, ImgHeight and
            // ImgStride. UpdateCanvasLayer needs those values to compute the fit rectangle.
            GetImageData();
            UnlockImageData();
            UpdateCanvasLayer();
            // Called directly now that Locked is false and both bitmaps exist. It sets up the
            // parameter panels for the first algorithm of the first category and renders that
            // algorithm once.
            CmbName_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Replaces both bitmaps with copies of a user-chosen file, then reruns the selected
        /// algorithm with its current parameters. Nothing changes if the dialog is cancelled.
        /// </summary>
        private void CmdOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgOpen = new OpenFileDialog();
            // Filter entries come in label and pattern pairs. The first pair accepts any file
            // type, so Image.FromFile and the Bitmap cast receive whatever file the user picks.
            dlgOpen.Filter = "All files(*.*) |*.*|Bitmap files (*.Bitmap)|*.Bmp|Jpeg files (*.jpg)|*.jpg|Png files (*.png)|*.png";
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                // Image.FromFile keeps the file open until the image is disposed. Cloning it twice
                // and then disposing the loaded image releases the file, while SrcBmp and DstBmp
                // keep the pixels.
                Bitmap open = (Bitmap)Image.FromFile(dlgOpen.FileName);

                // The old bitmaps are disposed before they are replaced. They are not locked at
                // this point, because every GetImageData in this class is paired with
                // UnlockImageData.
                SrcBmp.Dispose();
                DstBmp.Dispose();
                SrcBmp = (Bitmap)open.Clone();
                DstBmp = (Bitmap)open.Clone();
                open.Dispose();
                // Lets pending window messages, such as the repaint after the dialog closes, run
                // before the filter work begins.
                Application.DoEvents();
                // Reads size and stride from the new bitmaps, then unlocks them, so
                // UpdateCanvasLayer computes the fit rectangle and scroll extents for the new
                // image, not the old one.
                GetImageData();
                UnlockImageData();
                UpdateCanvasLayer();
                // Renders the new image with whichever algorithm and parameter values are
                // selected.
                ShowProcessingResult();
            }
        }

        /// <summary>
        /// Saves DstBmp, the filtered result, to a user-chosen file. It does nothing while DstBmp
        /// is null.
        /// </summary>
        private void CmdSave_Click(object sender, EventArgs e)
        {
            if (DstBmp != null)
            {
                SaveFileDialog dlgSave = new SaveFileDialog();
                dlgSave.Filter = "Bitmap files (*.Bitmap)|*.Bmp|Jpeg files (*.jpg)|*.jpg|Png files (*.png)|*.png";
                // FilterIndex is 1-based: 1 is BMP, 2 is JPEG and 3 is PNG. PNG is the preselected
                // entry.
                dlgSave.FilterIndex = 3;
                dlgSave.RestoreDirectory = true;
                if (dlgSave.ShowDialog() == DialogResult.OK)
                {
                    // The encoding comes from the chosen filter entry, not from the file name. A
                    // name typed as "out.jpg" while the PNG entry is selected is still written as
                    // PNG.
                    if (dlgSave.FilterIndex == 1)
                        DstBmp.Save(dlgSave.FileName, ImageFormat.Bmp);
                    else if (dlgSave.FilterIndex == 2)
                        DstBmp.Save(dlgSave.FileName, ImageFormat.Jpeg);
                    else if (dlgSave.FilterIndex == 3)
                        DstBmp.Save(dlgSave.FileName, ImageFormat.Png);
                }
            }
        }

        /// <summary>
        /// Draws SrcBmp either scaled to fit the canvas or at 1:1 from the current scroll offset,
        /// depending on ChkFullPreview.
        /// </summary>
        private void CanvasSrc_Paint(object sender, PaintEventArgs e)
        {
            if (SrcBmp != null)
            {
                if (ChkFullPreview.Checked)
                {
                    // Draws the whole bitmap into the fit rectangle. A 1200x800 image lands at
                    // (0,50) with size 600x400.
                    e.Graphics.DrawImage(SrcBmp, new Rectangle(FitX, FitY, FitWidth, FitHeight), new Rectangle(0, 0, SrcBmp.Width, SrcBmp.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    // Copies a canvas-sized window of the bitmap at 1:1. AutoScrollPosition is
                    // negative while scrolled, so a panel scrolled 120 pixels to the right reports
                    // X = -120 and the source rectangle starts at bitmap column 120.
                    e.Graphics.DrawImage(SrcBmp, new Rectangle(0, 0, CanvasSrc.Width, CanvasSrc.Height), new Rectangle(-this.CanvasSrc.AutoScrollPosition.X, -this.CanvasSrc.AutoScrollPosition.Y, this.CanvasSrc.Width, this.CanvasSrc.Height), GraphicsUnit.Pixel);
                }
            }
            else
            {
                // Used only while no bitmap exists. It calls the form's OnPaint with the canvas's
                // paint arguments.
                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Gives the canvas input focus on a click, so that keyboard and wheel scrolling go to this
        /// panel when it shows scroll bars.
        /// </summary>
        private void CanvasSrc_MouseDown(object sender, MouseEventArgs e)
        {
            CanvasSrc.Focus();
        }

        /// <summary>
        /// Same drawing as CanvasSrc_Paint, applied to DstBmp. Both canvases share one fit
        /// rectangle, which works because the two bitmaps always have the same size.
        /// </summary>
        private void CanvasDst_Paint(object sender, PaintEventArgs e)
        {
            if (DstBmp != null)
            {
                if (ChkFullPreview.Checked)
                {
                    e.Graphics.DrawImage(DstBmp, new Rectangle(FitX, FitY, FitWidth, FitHeight), new Rectangle(0, 0, DstBmp.Width, DstBmp.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    // Uses the same scroll-offset mapping as the source canvas. Each panel keeps
                    // its own scroll position, so the two views can show different regions of the
                    // image.
                    e.Graphics.DrawImage(DstBmp, new Rectangle(0, 0, CanvasDst.Width, CanvasDst.Height), new Rectangle(-this.CanvasDst.AutoScrollPosition.X, -this.CanvasDst.AutoScrollPosition.Y, this.CanvasDst.Width, this.CanvasDst.Height), GraphicsUnit.Pixel);
                }
            }
            else
            {
                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Focuses the result canvas on a click, so that its scroll bars respond to keyboard and
        /// wheel input.
        /// </summary>
        private void CanvasDst_MouseDown(object sender, MouseEventArgs e)
        {
            CanvasDst.Focus();
        }
        #endregion

        #region 图片显示

        /// <summary>
        /// Switching between the fit view and the scrolled 1:1 view only changes layout and
        /// repaints both canvases. The filter is not rerun.
        /// </summary>
        private void ChkFullPreview_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCanvasLayer();
        }

        /// <summary>
        /// Rebuilds the algorithm list for the chosen category. Each name added here must match a
        /// case label in CmbName_SelectedIndexChanged and in ShowProcessingResult character for
        /// character, because both methods switch on the item text.
        /// </summary>
        private void CmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CmbName.Items.Clear();
            // Indexes 0 to 8 follow the order in which FrmTest_Load adds the nine categories. An
            // index outside that range would leave CmbName empty.
            switch (CmbType.SelectedIndex)
            {
                case 0:
                    {
                        this.CmbName.Items.Add("自动色阶");
                        this.CmbName.Items.Add("自动对比度");
                        this.CmbName.Items.Add("自动颜色");
                        this.CmbName.Items.Add("色阶");
                        this.CmbName.Items.Add("亮度对比度");
                        this.CmbName.Items.Add("去色");
                        this.CmbName.Items.Add("色调均化");
                        this.CmbName.Items.Add("反色");
                        this.CmbName.Items.Add("色调分离");
                        this.CmbName.Items.Add("阈值");
                        this.CmbName.Items.Add("Gamma校正");
                        break;
                    }
                case 1:
                    {
                        this.CmbName.Items.Add("方框模糊");
                        this.CmbName.Items.Add("线性模糊");
                        this.CmbName.Items.Add("高斯模糊");
                        this.CmbName.Items.Add("中值模糊");
                        this.CmbName.Items.Add("表面模糊");
                        this.CmbName.Items.Add("运动模糊");
                        break;
                    }
                case 2:
                    {
                        this.CmbName.Items.Add("USM锐化");
                        this.CmbName.Items.Add("基于直方图的锐化");
                        break;
                    }
                case 3:
                    {
                        this.CmbName.Items.Add("基于灰色世界的自动白平衡");
                        this.CmbName.Items.Add("基于动态阈值的自动白平衡");
                        this.CmbName.Items.Add("基于完美反射的自动白平衡");
                        this.CmbName.Items.Add("Lee对比度增强");
                        this.CmbName.Items.Add("基于均方差对比度增强");
                        this.CmbName.Items.Add("自适应伽马校正");
                        this.CmbName.Items.Add("基于EPF的细节增强");
                        this.CmbName.Items.Add("基于方框模糊的图像去雾");
                        this.CmbName.Items.Add("基于暗通道的图像去雾");
                        this.CmbName.Items.Add("基于对比度保留的图像去雾");
                        this.CmbName.Items.Add("基于Retinex的图像增强");
                        this.CmbName.Items.Add("基于HSV空间的Retinex");
                        this.CmbName.Items.Add("自适应直方图均衡化");
                        this.CmbName.Items.Add("自适应色阶");
                        this.CmbName.Items.Add("自适应对比度");
                        this.CmbName.Items.Add("人像磨皮和美白");
                        this.CmbName.Items.Add("基于导向滤波的HDR");
                        break;
                    }
                case 4:
                    {
                        this.CmbName.Items.Add("基于双指数滤波器的去噪");
                        this.CmbName.Items.Add("基于双边滤波的去噪");
                        this.CmbName.Items.Add("基于导向滤波的去噪");
                        this.CmbName.Items.Add("基于Domain transform的去噪");
                        this.CmbName.Items.Add("基于Lee算法的去噪");
                        this.CmbName.Items.Add("基于SRAD的去噪");
                        this.CmbName.Items.Add("基于维纳的自适应滤波");
                        this.CmbName.Items.Add("基于直方图的滤波");
                        break;
                    }
                case 5:
                    {
                        this.CmbName.Items.Add("曝光过度");
                        this.CmbName.Items.Add("查找边缘");
                        break;
                    }
                case 6:
                    {
                        this.CmbName.Items.Add("柔光");
                        break;
                    }
                case 7:
                    {
                        this.CmbName.Items.Add("碎片");
                        break;
                    }
                case 8:
                    {
                        this.CmbName.Items.Add("高反差保留");
                        this.CmbName.Items.Add("最大值");
                        this.CmbName.Items.Add("最小值");
                        this.CmbName.Items.Add("局部范围");
                        this.CmbName.Items.Add("局部均方差");
                        this.CmbName.Items.Add("局部熵");
                        break;
                    }

            }
            // Every category adds at least one name, so index 0 always exists. This selection
            // fires CmbName_SelectedIndexChanged, which sets up the panels and reruns the filter
            // unless Locked is set.
            this.CmbName.SelectedIndex = 0;
        }

        /// <summary>
        /// Configures the five parameter panels for the chosen algorithm, then renders it once.
        /// Locked stays raised for the whole body, so clearing, filling and selecting items in
        /// CmbParaOne to CmbParaFive triggers no reruns of their own. ShowProcessingResult runs
        /// only at the end, with every default already in place.
        /// </summary>
        private void CmbName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Locked)
            {
                Locked = true;
                if (this.CmbName.SelectedItem != null)
                {
                    // Each case sets the visibility of all five panels and of the checkbox, fills
                    // the combos that the matching ShowProcessingResult case reads, then selects
                    // defaults and sets labels. A combo that case reads must be filled here.
                    // Otherwise its SelectedItem holds a value left over from an earlier
                    // algorithm, or is null.
                    switch (this.CmbName.SelectedItem.ToString())
                    {
                        case "自动色阶":
                        case "自动对比度":
                        case "自动颜色":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;

                                this.ChkParaOne.Visible = true;
                                CmbParaOne.Items.Clear();
                                // Items are i*0.1 for i from 0 to 99, shown as text.
                                // ShowProcessingResult multiplies the value by 0.01, so the
                                // default at index 5, "0.5", reaches the filter as 0.005.
                                for (int i = 0; i < 100; i++)
                                {
                                    this.CmbParaOne.Items.Add((i * 0.1).ToString());
                                }

                                CmbParaOne.SelectedIndex = 5;

                                LblParaOne.Text = "裁剪百分比:";
                                LblParaOneValue.Text= "%";
                                // The checkbox is shown with its own caption here. Its state is
                                // passed to AutoLevel, AutoContrast or AutoColor as the last
                                // argument.
                                this.ChkParaOne.Text = "增强版";
                                break;
                            }
                        case "色阶":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = true;
                                this.PanelFive.Visible = true;

                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();
                                CmbParaFour.Items.Clear();
                                CmbParaFive.Items.Clear();

                                // CmbParaOne gets 0..253 and CmbParaThree gets 2..255 from the
                                // same loop. At equal indexes the upper input bound is therefore
                                // two above the lower bound.
                                for (int i = 0; i < 254; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                    this.CmbParaThree.Items.Add((i + 2).ToString());
                                }
                                // Gamma runs in steps of 0.01 from 0.01 to 9.99. Index 99 holds i
                                // = 100, which gives 1.
                                for (int i = 1; i <= 999; i++)
                                {
                                    this.CmbParaTwo.Items.Add((i * 0.01).ToString());
                                }
                                for (int i = 0; i < 256; i++)
                                {
                                    this.CmbParaFour.Items.Add(i.ToString());
                                    this.CmbParaFive.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 0;
                                CmbParaTwo.SelectedIndex = 99;
                                // Index 253 is the last input item, "255", and index 255 of the
                                // 0..255 output lists is "255". Together with gamma 1, the
                                // defaults map the 0–255 input range onto the 0–255 output range.
                                CmbParaThree.SelectedIndex = 253;
                                CmbParaFour.SelectedIndex = 0;
                                CmbParaFive.SelectedIndex = 255;

                                LblParaOne.Text = "输入下限:";
                                LblParaOneValue.Text = "0";
                                LblParaTwo.Text = "Gamma：:";
                                LblParaTwoValue.Text = "1";
                                LblParaThree.Text = "输入上限";
                                LblParaThreeValue.Text = "255";
                                LblParaFour.Text = "输出下限";
                                LblParaFourValue.Text = "0";
                                LblParaFive.Text = "输出上限";
                                LblParaFiveValue.Text = "255";

                                break;
                            }
                        case "亮度对比度":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;

                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Both lists run from −100 to 100, so index 100 holds "0" in each.
                                // ShowProcessingResult parses the values as integers.
                                for (int i = -100; i <= 100; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                    CmbParaTwo.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 100;
                                CmbParaTwo.SelectedIndex = 100;

                                LblParaOne.Text = "亮度：:";
                                LblParaOneValue.Text = "";
                                LblParaTwo.Text = "对比度：:";
                                LblParaTwoValue.Text = "";
                                break;
                            }
                        case "去色":
                        case "色调均化":
                        case "反色":
                            {
                                this.PanelOne.Visible = false;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                break;
                            }
                        case "色调分离":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // Levels run from 2 to 255, and the default at index 2 is "4". The
                                // list stops at 255, so the value fits the Convert.ToByte call in
                                // ShowProcessingResult.
                                for (int i = 2; i < 256; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 2;

                                LblParaOne.Text = "色阶:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "阈值":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // Thresholds run from 0 to 254, and index 128 holds "128".
                                for (int i = 0; i < 255; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 128;
                                LblParaOne.Text = "阈值:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "Gamma校正":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // Values are i*0.025 for i from 0 to 99, spanning 0 to 2.475.
                                // Index 40 sits at about 1.0; index 0 would pass 0.
                                for (int i = 0; i < 100; i++)
                                {
                                    CmbParaOne.Items.Add((i * 0.025).ToString());
                                }

                                CmbParaOne.SelectedIndex = 40;
                                LblParaOne.Text = "Gamma:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "方框模糊":
                        case "线性模糊":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Radius runs from 1 to 255, so index 9 is 10. The edge combo
                                // holds two entries, and ShowProcessingResult passes the selected
                                // index, 0 or 1, as the edge mode; the default is 1.
                                for (int i = 1; i < 256; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                CmbParaTwo.Items.Add("重复边缘像素");
                                CmbParaTwo.Items.Add("镜像边缘像素");
                                CmbParaOne.SelectedIndex = 9;
                                CmbParaTwo.SelectedIndex = 1;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "边缘:";
                                LblParaTwoValue.Text = "";
                                break;
                            }
                        case "高斯模糊":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // Radius runs from 1 to 255, with index 9 giving 10.
                                // ShowProcessingResult converts the value to double for GuassBlur.
                                for (int i = 1; i < 256; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                CmbParaOne.SelectedIndex = 9;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "中值模糊":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Radius runs from 1 to 127, default 10. The percentage runs from
                                // 0 to 99, default 50. Both are passed to MedianBlur as integers.
                                for (int i = 1; i < 128; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 0; i < 100; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;
                                CmbParaTwo.SelectedIndex = 50;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "百分比:";
                                LblParaTwoValue.Text = "%";
                                break;
                            }
                        case "表面模糊":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Radius runs from 1 to 127, default 10. The threshold runs from 2
                                // to 254, and index 14 gives 16.
                                for (int i = 1; i < 128; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 2; i < 255; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;
                                CmbParaTwo.SelectedIndex = 14;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "阈值:";
                                LblParaTwoValue.Text = "";
                                break;
                            }
                        case "运动模糊":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();

                                // Length runs from 1 to 199, with index 20 giving 21. Angle runs
                                // from 0 to 359, with index 30 giving 30; it is parsed as a float
                                // later. The index of CmbParaThree picks the edge mode, default 0.
                                for (int i = 1; i < 200; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 0; i < 360; i++)
                                {
                                    this.CmbParaTwo.Items.Add(i.ToString());
                                }

                                CmbParaThree.Items.Add("重复边缘像素");
                                CmbParaThree.Items.Add("镜像边缘像素");

                                CmbParaOne.SelectedIndex = 20;
                                CmbParaTwo.SelectedIndex = 30;
                                CmbParaThree.SelectedIndex = 0;

                                LblParaOne.Text = "长度:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "角度:";
                                LblParaTwoValue.Text = "";
                                LblParaThree.Text = "边缘:";
                                LblParaThreeValue.Text = "";
                                break;
                            }
                        case "USM锐化":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();

                                // Radius runs from 1 to 250 (index 9 gives 10), amount from 1 to
                                // 499 (index 100 gives 101) and threshold from 0 to 255 (index 127
                                // gives 127).
                                for (int i = 1; i <= 250; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 1; i < 500; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }

                                for (int i = 0; i < 256; i++)
                                {
                                    CmbParaThree.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;
                                CmbParaTwo.SelectedIndex = 100;
                                CmbParaThree.SelectedIndex = 127;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "数量:";
                                LblParaTwoValue.Text = "";
                                LblParaThree.Text = "阈值:";
                                LblParaThreeValue.Text = "";
                                break;
                            }
                        case "基于直方图的锐化":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // Radius runs from 1 to 126, with index 9 giving 10.
                                for (int i = 1; i < 127; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "基于灰色世界的自动白平衡":
                            {
                                // This algorithm takes no user parameters, so every panel and the
                                // checkbox are hidden and no combo is refilled.
                                this.PanelOne.Visible = false;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;

                                break;
                            }
                        case "基于动态阈值的自动白平衡":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // Block sizes run from 50 to 200, and index 0 selects 50.
                                for (int i = 50; i <= 200; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 0;
                                LblParaOne.Text = "块大小:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "基于完美反射的自动白平衡":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // The percentage runs from 1 to 20, with index 4 giving 5. It is
                                // passed as an integer.
                                for (int i = 1; i <= 20; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 4;
                                LblParaOne.Text = "白色百分比:";
                                LblParaOneValue.Text = "%";
                                break;
                            }
                        // Two algorithms share this set. Radius runs from 1 to 255, default 10.
                        // The amount list holds the even numbers 0 to 398, built as i+i, so index
                        // 100 gives 200.
                        case "Lee对比度增强":
                        case "基于EPF的细节增强":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                for (int i = 1; i < 256; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 0; i < 200; i++)
                                {
                                    CmbParaTwo.Items.Add((i + i).ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;
                                CmbParaTwo.SelectedIndex = 100;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "数量:";
                                LblParaTwoValue.Text = "";
                                break;
                            }
                        case "基于均方差对比度增强":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();

                                // Radius runs from 1 to 255 (default 10), amount from 100 to 399
                                // (index 100 gives 200) and maximum gain from 2 to 9 (index 2
                                // gives 4).
                                for (int i = 1; i < 256; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 100; i < 400; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }
                                for (int i = 2; i < 10; i++)
                                {
                                    CmbParaThree.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;
                                CmbParaTwo.SelectedIndex = 100;
                                CmbParaThree.SelectedIndex = 2;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "数量:";
                                LblParaTwoValue.Text = "";
                                LblParaThree.Text = "最大增益:";
                                LblParaThreeValue.Text = "";
                                break;
                            }
                        case "自适应伽马校正":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                // The checkbox is shown, and its state becomes the last argument
                                // to AdaptiveGammaCorrection.
                                this.ChkParaOne.Visible = true;
                                CmbParaOne.Items.Clear();

                                // Values are i*0.01 for i from 1 to 100. Index 50 holds i = 51,
                                // which gives 0.51.
                                for (int i = 1; i <= 100; i++)
                                {
                                    CmbParaOne.Items.Add((i * 0.01).ToString());
                                }

                                CmbParaOne.SelectedIndex = 50;

                                LblParaOne.Text = "Gamma:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "基于方框模糊的图像去雾":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Radius runs from 10 to 199, with index 10 giving 20. Strength is
                                // i*0.1 for i from 10 to 29, spanning 1.0 to 2.9, and index 5
                                // gives 1.5.
                                for (int i = 10; i < 200; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 10; i < 30; i++)
                                {
                                    CmbParaTwo.Items.Add((i * 0.1).ToString());
                                }

                                CmbParaOne.SelectedIndex = 10;
                                CmbParaTwo.SelectedIndex = 5;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "去雾强度:";
                                LblParaTwoValue.Text = "";
                                break;
                            }
                        case "基于暗通道的图像去雾":
                        case "基于对比度保留的图像去雾":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // Percentages run from 15 to 100, and index 10 gives 25.
                                // ShowProcessingResult multiplies this by 0.01, which gives 0.25.
                                for (int i = 15; i <= 100; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 10;

                                LblParaOne.Text = "下采样率:";
                                LblParaOneValue.Text = "%";
                                break;
                            }
                        case "基于Retinex的图像增强":
                        case "基于HSV空间的Retinex":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();

                                // Both Retinex variants share this set. Maximum scale runs from 1
                                // to 255 (index 99 gives 100), scale count from 1 to 8 (index 2
                                // gives 3), and the dynamic value is i*0.1 for i from 1 to 39
                                // (index 19 gives 2.0).
                                for (int i = 1; i < 256; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 1; i < 9; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }
                                for (int i = 1; i < 40; i++)
                                {
                                    CmbParaThree.Items.Add((i * 0.1).ToString());
                                }

                                CmbParaOne.SelectedIndex = 99;
                                CmbParaTwo.SelectedIndex = 2;
                                CmbParaThree.SelectedIndex = 19;

                                LblParaOne.Text = "最大尺度:";
                                LblParaOneValue.Text = "";
                                LblParaTwo.Text = "尺度数量:";
                                LblParaTwoValue.Text = "";
                                LblParaThree.Text = "动态调整:";
                                LblParaThreeValue.Text = "";
                                break;
                            }


                        case "自适应直方图均衡化":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = true;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();

                                // Tile counts run from 1 to 16 in each direction, with index 5
                                // giving 6. The clip value is i*0.1 for i from 1 to 99; index 10
                                // gives 1.1, which ShowProcessingResult scales by 0.01 to 0.011.
                                for (int i = 1; i <= 16; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 1; i <= 16; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }
                                for (int i = 1; i < 100; i++)
                                {
                                    CmbParaThree.Items.Add((i * 0.1).ToString());
                                }

                                CmbParaOne.SelectedIndex = 5;
                                CmbParaTwo.SelectedIndex = 5;
                                CmbParaThree.SelectedIndex = 10;

                                LblParaOne.Text = "水平分块:";
                                LblParaOneValue.Text = "个";
                                LblParaTwo.Text = "垂直分块:";
                                LblParaTwoValue.Text = "个";
                                LblParaThree.Text = "裁剪量:";
                                LblParaThreeValue.Text = "%";

                                // The checkbox caption is set here. Its state becomes the last
                                // argument to AdaptEqualize.
                                this.ChkParaOne.Text = "通道分离";
                                break;
                            }
                        // Panel three is hidden for these two algorithms. They read CmbParaFour
                        // and CmbParaFive instead, so CmbParaThree is not refilled.
                        case "自适应色阶":
                        case "自适应对比度":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = true;
                                this.PanelFive.Visible = true;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaFour.Items.Clear();
                                CmbParaFive.Items.Clear();

                                for (int i = 1; i <= 16; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 1; i <= 16; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }
                                // The clip value is i*0.1 for i from 1 to 99, and index 10 gives
                                // 1.1, scaled to 0.011 later. The adjustment is i*0.1 for i from 5
                                // to 19, spanning 0.5 to 1.9, and index 5 gives 1.0.
                                for (int i = 1; i < 100; i++)
                                {
                                    CmbParaFour.Items.Add((i * 0.1).ToString());
                                }
                                for (int i = 5; i < 20; i++)
                                {
                                    CmbParaFive.Items.Add((i * 0.1).ToString());
                                }

                                CmbParaOne.SelectedIndex = 5;
                                CmbParaTwo.SelectedIndex = 5;
                                CmbParaFour.SelectedIndex = 10;
                                CmbParaFive.SelectedIndex = 5;

                                LblParaOne.Text = "水平分块:";
                                LblParaOneValue.Text = "个";
                                LblParaTwo.Text = "垂直分块:";
                                LblParaTwoValue.Text = "个";
                                LblParaFour.Text = "裁剪量:";
                                LblParaFourValue.Text = "%";
                                LblParaFive.Text = "调整;";
                                LblParaFiveValue.Text = "";
                                break;
                            }
                        case "人像磨皮和美白":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = true;
                                this.PanelFive.Visible = true;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaFour.Items.Clear();
                                CmbParaFive.Items.Clear();

                                // The two text lists are passed by SelectedIndex, not by text.
                                // CmbParaOne's five entries give 0 to 4 (default 4), and
                                // CmbParaFour's two entries give 0 or 1 (default 0). The 0..9
                                // lists in panels two and five pass their values, defaulting to 5
                                // and 3.
                                CmbParaOne.Items.Add("基于Beep");
                                CmbParaOne.Items.Add("基于双边滤波");
                                CmbParaOne.Items.Add("基于导向滤波");
                                CmbParaOne.Items.Add("基于Domain trasfer");
                                CmbParaOne.Items.Add("基于局部均方差");

                                for (int i = 0; i < 10; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }

                                CmbParaFour.Items.Add("基于Log曲线");
                                CmbParaFour.Items.Add("基于颜色平衡");

                                for (int i = 0; i < 10; i++)
                                {
                                    CmbParaFive.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 4;
                                CmbParaTwo.SelectedIndex = 5;
                                CmbParaFour.SelectedIndex = 0;
                                CmbParaFive.SelectedIndex = 3;

                                LblParaOne.Text = "磨皮算法:";
                                LblParaOneValue.Text = "";
                                LblParaTwo.Text = "磨皮程度:";
                                LblParaTwoValue.Text = "";
                                LblParaFour.Text = "美白算法:";
                                LblParaFourValue.Text = "";
                                LblParaFive.Text = "美白程度;";
                                LblParaFiveValue.Text = "";
                                break;
                            }
                        case "基于导向滤波的HDR":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                // Radius runs from 1 to 255, with index 9 giving 10.
                                for (int i = 1; i < 256; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "基于双指数滤波器的去噪":
                        case "基于双边滤波的去噪":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Both sigma lists run from 10 to 254. Index 10 gives 20 and index
                                // 30 gives 40.
                                for (int i = 10; i < 255; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 10; i < 255; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 10;
                                CmbParaTwo.SelectedIndex = 30;
                                LblParaOne.Text = "SigmaS:";
                                LblParaOneValue.Text = "";
                                LblParaTwo.Text = "SigmaR:";
                                LblParaTwoValue.Text = "";
                                break;
                            }

                        // GuidedFilter and Wiener2 share this panel setup, and each takes one
                        // radius, default 10.
                        case "基于导向滤波的去噪":
                        case "基于维纳的自适应滤波":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                for (int i = 1; i < 256; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;

                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                        case "基于Domain transform的去噪":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();

                                // The sigmas match the set above (20 and 40), plus an iteration
                                // count from 1 to 5 whose index 1 gives 2.
                                for (int i = 10; i < 255; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 10; i < 255; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }
                                for (int i = 1; i <= 5; i++)
                                {
                                    CmbParaThree.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 10;
                                CmbParaTwo.SelectedIndex = 30;
                                CmbParaThree.SelectedIndex = 1;
                                LblParaOne.Text = "SigmaS:";
                                LblParaOneValue.Text = "";
                                LblParaTwo.Text = "SigmaR:";
                                LblParaTwoValue.Text = "";
                                LblParaThree.Text = "迭代次数:";
                                LblParaThreeValue.Text = "";
                                break;
                            }
                        case "基于Lee算法的去噪":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Radius runs from 1 to 99 (index 10 gives 11), and the noise
                                // deviation from 10 to 299 (index 100 gives 110).
                                for (int i = 1; i < 100; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 10; i < 300; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 10;
                                CmbParaTwo.SelectedIndex = 100;
                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "";
                                LblParaTwo.Text = "噪音的均方差:";
                                LblParaTwoValue.Text = "";
                                break;
                            }
                        case "基于SRAD的去噪":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Iterations run from 1 to 99 (index 10 gives 11). The time step
                                // is i*0.1 for i from 3 to 14, and index 2 gives 0.5.
                                for (int i = 1; i < 100; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 3; i < 15; i++)
                                {
                                    CmbParaTwo.Items.Add((i * 0.1).ToString());
                                }

                                CmbParaOne.SelectedIndex = 10;
                                CmbParaTwo.SelectedIndex = 2;
                                LblParaOne.Text = "迭代次数:";
                                LblParaOneValue.Text = "";
                                LblParaTwo.Text = "时间步长:";
                                LblParaTwoValue.Text = "";
                                break;
                            }
                        case "基于直方图的滤波":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();

                                // Radius runs from 1 to 126, with index 10 giving 11;
                                // ShowProcessingResult multiplies it by 5, which gives 55. The
                                // degree runs from 1 to 100, with index 50 giving 51.
                                for (int i = 1; i < 127; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 1; i <= 100; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 10;
                                CmbParaTwo.SelectedIndex = 50;
                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "";
                                LblParaTwo.Text = "程度:";
                                LblParaTwoValue.Text = "";
                                break;
                            }
                        case "曝光过度":
                        case "查找边缘":
                            {
                                // These two algorithms take no user parameters, so all panels and
                                // the checkbox are hidden.
                                this.PanelOne.Visible = false;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                break;
                            }
                        case "柔光":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();

                                // Radius runs from 1 to 250, default 10. Brightness and contrast
                                // each run from −100 to 100, and both default to 0 at index 100.
                                for (int i = 1; i <= 250; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = -100; i <= 100; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }
                                for (int i = -100; i <= 100; i++)
                                {
                                    CmbParaThree.Items.Add(i.ToString());
                                }
                                CmbParaOne.SelectedIndex = 9;
                                CmbParaTwo.SelectedIndex = 100;
                                CmbParaThree.SelectedIndex = 100;
                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "亮度:";
                                LblParaTwoValue.Text = "";
                                LblParaThree.Text = "对比度:";
                                LblParaThreeValue.Text = "";
                                break;
                            }
                        case "碎片":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = true;
                                this.PanelThree.Visible = true;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();
                                CmbParaTwo.Items.Clear();
                                CmbParaThree.Items.Clear();

                                // Count runs from 1 to 250 (index 5 gives 6), distance from 1 to
                                // 200 (index 100 gives 101) and starting angle from 0 to 360
                                // (index 0 gives 0).
                                for (int i = 1; i <= 250; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }
                                for (int i = 1; i <= 200; i++)
                                {
                                    CmbParaTwo.Items.Add(i.ToString());
                                }
                                for (int i = 0; i <= 360; i++)
                                {
                                    CmbParaThree.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 5;
                                CmbParaTwo.SelectedIndex = 100;
                                CmbParaThree.SelectedIndex = 0;

                                LblParaOne.Text = "数量:";
                                LblParaOneValue.Text = "像素";
                                LblParaTwo.Text = "距离:";
                                LblParaTwoValue.Text = "";
                                LblParaThree.Text = "起始角度:";
                                LblParaThreeValue.Text = "";

                                break;
                            }
                        // Six local filters share one radius list, from 1 to 126 with a default of
                        // 10.
                        case "高反差保留":
                        case "最大值":
                        case "最小值":
                        case "局部范围":
                        case "局部均方差":
                        case "局部熵":
                            {
                                this.PanelOne.Visible = true;
                                this.PanelTwo.Visible = false;
                                this.PanelThree.Visible = false;
                                this.PanelFour.Visible = false;
                                this.PanelFive.Visible = false;
                                this.ChkParaOne.Visible = false;
                                CmbParaOne.Items.Clear();

                                for (int i = 1; i < 127; i++)
                                {
                                    CmbParaOne.Items.Add(i.ToString());
                                }

                                CmbParaOne.SelectedIndex = 9;
                                LblParaOne.Text = "半径:";
                                LblParaOneValue.Text = "";
                                break;
                            }
                    }
                }
                // Runs once with all the new defaults in place, while Locked is still raised. The
                // guard then drops, so later edits to the parameters rerun the filter.
                ShowProcessingResult();
                Locked = false;
            }
        }
        /// <summary>
        /// Reruns the filter when the user picks another item. It is skipped while Locked is set,
        /// which is when the combo is being refilled.
        /// </summary>
        private void CmbParaOne_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Locked)
            {
                ShowProcessingResult();
            }
        }

        private void CmbParaOne_TextChanged(object sender, EventArgs e)
        {
        }

        private void CmbParaTwo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Locked)
            {
                ShowProcessingResult();
            }
        }
        /// <summary>
        /// Also reruns the filter when the second combo's text changes, with the same Locked guard
        /// as the selection handler.
        /// </summary>
        private void CmbParaTwo_TextChanged(object sender, EventArgs e)
        {
            if (!Locked)
            {
                ShowProcessingResult();
            }
        }

        private void CmbParaThree_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Locked)
            {
                ShowProcessingResult();
            }
        }

        private void CmbParaFive_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Locked)
            {
                ShowProcessingResult();
            }
        }

        private void CmbParaFour_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Locked)
            {
                ShowProcessingResult();
            }
        }

        /// <summary>
        /// Code never sets the checkbox's Checked state; only its visibility and caption change.
        /// This handler therefore runs only when the user toggles it, and it rerenders at once.
        /// </summary>
        private void ChkParaOne_CheckedChanged(object sender, EventArgs e)
        {
            ShowProcessingResult();
        }
        /// <summary>
        /// Locks SrcBmp read-only and DstBmp read-write over their full area, captures size and
        /// stride, and builds the pixel pointers and TMatrix views. Each call must be matched by
        /// UnlockImageData before the bitmaps are drawn, saved, disposed or locked again, because a
        /// bitmap region cannot be locked twice.
        /// </summary>
        private unsafe void GetImageData()
        {
            SrcBmpData = SrcBmp.LockBits(new Rectangle(0, 0, SrcBmp.Width, SrcBmp.Height), ImageLockMode.ReadOnly, SrcBmp.PixelFormat);
            // Each lock keeps its bitmap's own pixel format, so filters see the stored bytes
            // without any conversion.
            DstBmpData = DstBmp.LockBits(new Rectangle(0, 0, DstBmp.Width, DstBmp.Height), ImageLockMode.ReadWrite, DstBmp.PixelFormat);

            ImgWidth = SrcBmp.Width;
            ImgHeight = SrcBmp.Height;
            // Stride is taken from the source lock only, and it also serves for Dest because both
            // bitmaps share width and format. For a 24-bit image 301 pixels wide, the stride is
            // 904: the 903 data bytes padded up to a multiple of 4.
            ImgStride = SrcBmpData.Stride;

            Src = (byte*)SrcBmpData.Scan0;
            Dest = (byte*)DstBmpData.Scan0;

            // Both views start from a default TMatrix, and they keep that value for any pixel
            // format other than the three handled below.
            SrcImg = DestImg = new TMatrix();
            // The channel count follows the source format: 8-bit indexed gives 1 and 24-bit RGB
            // gives 3. 32-bit ARGB gives 4, but only when the destination is ARGB as well.
            if (SrcBmpData.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                SrcImg = new TMatrix(ImgWidth, ImgHeight, ImgStride, IS_DEPTH.IS_DEPTH_8U, 1, Src);
                DestImg = new TMatrix(ImgWidth, ImgHeight, ImgStride, IS_DEPTH.IS_DEPTH_8U, 1, Dest);
            }
            else if (SrcBmpData.PixelFormat == PixelFormat.Format24bppRgb)
            {
                SrcImg = new TMatrix(ImgWidth, ImgHeight, ImgStride, IS_DEPTH.IS_DEPTH_8U, 3, Src);
                DestImg = new TMatrix(ImgWidth, ImgHeight, ImgStride, IS_DEPTH.IS_DEPTH_8U, 3, Dest);
            }
            else if ((SrcBmpData.PixelFormat == PixelFormat.Format32bppArgb) && (DstBmpData.PixelFormat == PixelFormat.Format32bppArgb))
            {
                SrcImg = new TMatrix(ImgWidth, ImgHeight, ImgStride, IS_DEPTH.IS_DEPTH_8U, 4, Src);
                DestImg = new TMatrix(ImgWidth, ImgHeight, ImgStride, IS_DEPTH.IS_DEPTH_8U, 4, Dest);
            }
        }

        /// <summary>
        /// Releases both locks taken by the last GetImageData. Bytes written through Dest show up
        /// in DstBmp once its lock is released.
        /// </summary>
        private void UnlockImageData()
        {
            SrcBmp.UnlockBits(SrcBmpData);
            DstBmp.UnlockBits(DstBmpData);
        }

        //处理方法
        private unsafe void ShowProcessingResult()
        {
            // Locks both bitmaps and switches on the selected algorithm's text. Each case converts
            // the visible combo items to the argument types its filter takes, the call is timed
            // and the elapsed milliseconds are shown, then the bitmaps are unlocked and the result
            // canvas is repainted. A name with no matching case only updates the time label.
            Busy = true;
            GetImageData();
            // The stopwatch covers argument parsing and the filter call, but not the lock or the
            // repaint.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The case labels must match the names that CmbType_SelectedIndexChanged adds. Each
            // case reads only combos that the matching case in CmbName_SelectedIndexChanged
            // filled.
            switch (CmbName.SelectedItem.ToString())
            {
                case "自动色阶":
                    {
                        // The percentage item is scaled by 0.01, so "0.5" becomes 0.005. The
                        // checkbox adds its on/off state.
                        ImageProcessingApi.AutoLevel(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToDouble(CmbParaOne.SelectedItem.ToString()) * 0.01, this.ChkParaOne.Checked);
                        break;
                    }
                case "自动对比度":
                    {
                        ImageProcessingApi.AutoContrast(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToDouble(CmbParaOne.SelectedItem.ToString()) * 0.01, this.ChkParaOne.Checked);
                        break;
                    }
                case "自动颜色":
                    {
                        ImageProcessingApi.AutoColor(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToDouble(CmbParaOne.SelectedItem.ToString()) * 0.01, this.ChkParaOne.Checked);
                        break;
                    }
                case "色阶":
                    {
                        // The five values are passed in order: input low, gamma, input high,
                        // output low and output high. Each is parsed from its combo's text.
                        ImageProcessingApi.Level(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToDouble(CmbParaTwo.SelectedItem.ToString()), Convert.ToInt32(CmbParaThree.SelectedItem.ToString()), Convert.ToInt32(CmbParaFour.SelectedItem.ToString()), Convert.ToInt32(CmbParaFive.SelectedItem.ToString()));
                        break;
                    }
                case "亮度对比度":
                    {
                        ImageProcessingApi.AdjustBrightnessAndContrast(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "去色":
                    {
                        // A matrix-based call. It reads and writes through the TMatrix views,
                        // which wrap the same locked memory as Src and Dest.
                        ImageProcessingApi.Desaturate(ref SrcImg, ref DestImg);
                        break;
                    }
                case "色调均化":
                    {
                        ImageProcessingApi.HistEqualize(Src, Dest, ImgWidth, ImgHeight, ImgStride);
                        break;
                    }
                case "反色":
                    {
                        ImageProcessingApi.Invert(ref SrcImg, ref DestImg);
                        break;
                    }
                case "色调分离":
                    {
                        // Convert.ToByte succeeds because the posterize list stops at 255.
                        ImageProcessingApi.Posterize(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToByte(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "阈值":
                    {
                        ImageProcessingApi.Threshold(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "Gamma校正":
                    {
                        // Another matrix-based call. The gamma value is parsed as a double from
                        // CmbParaOne's text.
                        ImageProcessingApi.GammaCorrection1(ref SrcImg, ref DestImg, Convert.ToDouble(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "方框模糊":
                    {
                        // The index of the edge combo (0 or 1), not its text, selects the edge
                        // mode. The radius is parsed from text.
                        ImageProcessingApi.BoxBlur(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), CmbParaTwo.SelectedIndex);
                        break;
                    }
                case "线性模糊":
                    {
                        ImageProcessingApi.LinearBlur(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), CmbParaTwo.SelectedIndex);
                        break;
                    }
                case "高斯模糊":
                    {
                        ImageProcessingApi.GuassBlur(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToDouble(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "中值模糊":
                    {
                        ImageProcessingApi.MedianBlur(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "表面模糊":
                    {
                        ImageProcessingApi.SurfaceBlur(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "运动模糊":
                    {
                        // Length is parsed as an integer and angle as a float. The edge mode again
                        // comes from the index of CmbParaThree.
                        ImageProcessingApi.MotionBlur(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToSingle(CmbParaTwo.SelectedItem.ToString()), CmbParaThree.SelectedIndex);
                        break;
                    }
                case "USM锐化":
                    {
                        ImageProcessingApi.UnsharpMask(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToInt32(CmbParaThree.SelectedItem.ToString()));
                        break;
                    }
                case "基于直方图的锐化":
                    {
                        ImageProcessingApi.SharpenByHistgram(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "基于灰色世界的自动白平衡":
                    {
                        ImageProcessingApi.AutoWhiteBalanceUseStandardGrayWorldModel(Src, Dest, ImgWidth, ImgHeight, ImgStride);
                        break;
                    }
                case "基于动态阈值的自动白平衡":
                    {
                        // The block size comes from the combo, and the two trailing flags are
                        // always true here.
                        ImageProcessingApi.AutoWhiteBalanceUseDynamicThreshold(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), true, true);
                        break;
                    }
                case "基于完美反射的自动白平衡":
                    {
                        ImageProcessingApi.AutoWhiteBalanceUseReflectorTheory(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "Lee对比度增强":
                    {
                        // Radius and amount come from the combos, and the output range is fixed at
                        // 0 to 255.
                        ImageProcessingApi.LeeContrastEnhancement(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), 0, 255);
                        break;
                    }
                case "基于均方差对比度增强":
                    {
                        ImageProcessingApi.LSDContrastEnhancement(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToInt32(CmbParaThree.SelectedItem.ToString()));
                        break;
                    }
                case "自适应伽马校正":
                    {
                        ImageProcessingApi.AdaptiveGammaCorrection(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToDouble(CmbParaOne.SelectedItem.ToString()), this.ChkParaOne.Checked);
                        break;
                    }
                case "基于EPF的细节增强":
                    {
                        ImageProcessingApi.DetailEnhanceByEdgePreseveingFilter(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "基于方框模糊的图像去雾":
                    {
                        ImageProcessingApi.HazeRemovalBasedOnBoxBlur(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToDouble(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "基于暗通道的图像去雾":
                    {
                        // The percentage item is scaled by 0.01, so the default "25" is passed as
                        // 0.25.
                        ImageProcessingApi.HazeRemovalBasedOnDarkChannelPrior(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()) * 0.01);
                        break;
                    }
                case "基于对比度保留的图像去雾":
                    {
                        ImageProcessingApi.HazeRemovalBasedonContrastEnhancement(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()) * 0.01);
                        break;
                    }
                case "基于Retinex的图像增强":
                    {
                        ImageProcessingApi.MSRCRGIMP(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToDouble(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToDouble(CmbParaThree.SelectedItem.ToString()));
                        break;
                    }
                case "基于HSV空间的Retinex":
                    {
                        ImageProcessingApi.MSRHSV(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToDouble(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToDouble(CmbParaThree.SelectedItem.ToString()));
                        break;
                    }
                case "自适应直方图均衡化":
                    {
                        // The clip percentage is scaled by 0.01 (default 1.1 becomes 0.011), and
                        // the checkbox state is the last argument.
                        ImageProcessingApi.AdaptEqualize(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToDouble(CmbParaThree.SelectedItem.ToString()) * 0.01, this.ChkParaOne.Checked);
                        break;
                    }
                case "自适应色阶":
                    {
                        // Reads panels one, two, four and five. Panel three is skipped for this
                        // algorithm and for the one below.
                        ImageProcessingApi.AdaptAutoLevel(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToDouble(CmbParaFour.SelectedItem.ToString()) * 0.01, Convert.ToDouble(CmbParaFive.SelectedItem.ToString()));
                        break;
                    }
                case "自适应对比度":
                    {
                        ImageProcessingApi.AdaptAutoContrast(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToDouble(CmbParaFour.SelectedItem.ToString()) * 0.01, Convert.ToDouble(CmbParaFive.SelectedItem.ToString()));
                        break;
                    }
                case "人像磨皮和美白":
                    {
                        // The argument order differs from the panel order: smoothing method index,
                        // whitening method index, smoothing level, whitening level.
                        ImageProcessingApi.DermabrasionFilter(Src, Dest, ImgWidth, ImgHeight, ImgStride, CmbParaOne.SelectedIndex, CmbParaFour.SelectedIndex, Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToInt32(CmbParaFive.SelectedItem.ToString()));
                        break;
                    }
                case "基于导向滤波的HDR":
                    {
                        ImageProcessingApi.HdrBasedOnGuiderFilter(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "基于双指数滤波器的去噪":
                    {
                        ImageProcessingApi.BiExponentialEPF(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "基于双边滤波的去噪":
                    {
                        // Src is passed twice, as the image and as its own guide. The 0 and false
                        // arguments are fixed.
                        ImageProcessingApi.BilateralFilter(Src, Src, Dest, ImgWidth, ImgHeight, ImgStride, 0, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), false);
                        break;
                    }
                case "基于导向滤波的去噪":
                    {
                        // Src serves as both guide and input, and the final 0.01 argument is
                        // fixed.
                        ImageProcessingApi.GuidedFilter(Src, Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), 0.01);
                        break;
                    }
                case "基于Domain transform的去噪":
                    {
                        // Src is passed twice here as well, followed by the two sigmas and the
                        // iteration count.
                        ImageProcessingApi.RecursiveDomainTransformFilter(Src, Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToInt32(CmbParaThree.SelectedItem.ToString()));
                        break;
                    }
                case "基于Lee算法的去噪":
                    {
                        ImageProcessingApi.LeeAdditvieNoiseFilter(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "基于SRAD的去噪":
                    {
                        ImageProcessingApi.SpeckleReducingAnisotropicDiffusion(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToDouble(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "基于维纳的自适应滤波":
                    {
                        // Only the radius comes from the UI; the trailing 0 and 1 are fixed.
                        ImageProcessingApi.Wiener2(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), 0, 1);
                        break;
                    }
                case "基于直方图的滤波":
                    {
                        // The radius item is multiplied by 5 before the call, so the default 11 is
                        // passed as 55.
                        ImageProcessingApi.ReduceNoise(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()) * 5, Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()));
                        break;
                    }
                case "曝光过度":
                    {
                        ImageProcessingApi.Exposal(Src, Dest, ImgWidth, ImgHeight, ImgStride);
                        break;
                    }
                case "查找边缘":
                    {
                        ImageProcessingApi.FindEdges(Src, Dest, ImgWidth, ImgHeight, ImgStride);
                        break;
                    }
                case "柔光":
                    {
                        ImageProcessingApi.SoftGlow(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToInt32(CmbParaThree.SelectedItem.ToString()));
                        break;
                    }
                case "碎片":
                    {
                        ImageProcessingApi.Fragment(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), Convert.ToInt32(CmbParaTwo.SelectedItem.ToString()), Convert.ToInt32(CmbParaThree.SelectedItem.ToString()));
                        break;
                    }
                case "高反差保留":
                    {
                        ImageProcessingApi.HighPass(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "最大值":
                    {
                        ImageProcessingApi.MaxValue(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "最小值":
                    {
                        ImageProcessingApi.MinValue(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "局部范围":
                    {
                        ImageProcessingApi.RangeFilter(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()));
                        break;
                    }
                case "局部均方差":
                    {
                        // The trailing 1 is fixed, as it is for EntropyFilter below.
                        ImageProcessingApi.StdFilter(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), 1);
                        break;
                    }
                case "局部熵":
                    {
                        ImageProcessingApi.EntropyFilter(Src, Dest, ImgWidth, ImgHeight, ImgStride, Convert.ToInt32(CmbParaOne.SelectedItem.ToString()), 1);
                        break;
                    }
            }
            sw.Stop();
            // Shows the elapsed time in whole milliseconds.
            LblTimeUse.Text = "执行时间:  " + sw.ElapsedMilliseconds.ToString() + " ms";
            // Unlocking before Invalidate means the queued repaint draws DstBmp with the new
            // pixels already in place.
            UnlockImageData();
            CanvasDst.Invalidate();
            Busy = false;
        }

        /// <summary>
        /// Switches both canvases between fit mode and scroll mode, then repaints them at once with
        /// Refresh rather than waiting for a queued paint.
        /// </summary>
        private void UpdateCanvasLayer()
        {
            if (ChkFullPreview.Checked)
            {
                // The values 600 and 500 match the designer size of both canvases. The fit is
                // computed from the source size, which DstBmp shares.
                this.GetBestFitInfoEx(ImgWidth, ImgHeight, 600, 500, ref FitX, ref FitY, ref FitWidth, ref FitHeight);
                CanvasSrc.AutoScroll = false;
                CanvasDst.AutoScroll = false;
                CanvasDst.Refresh();
                CanvasSrc.Refresh();
            }
            else
            {
                CanvasSrc.AutoScroll = true;
                CanvasDst.AutoScroll = true;
                // Setting AutoScrollMinSize to the bitmap size makes scroll bars appear only when
                // the image is larger than 600x500.
                CanvasSrc.AutoScrollMinSize = new Size(SrcBmp.Width, SrcBmp.Height);
                CanvasDst.AutoScrollMinSize = new Size(DstBmp.Width, DstBmp.Height);
                CanvasDst.Refresh();
                CanvasSrc.Refresh();
            }
        }

        /// <summary>
        /// Computes the largest rectangle with the source aspect ratio that fits inside the
        /// destination, never enlarging a smaller image, and centres it. The ref parameters shadow
        /// the fields of the same names. The caller passes those fields, so the fields receive the
        /// result.
        /// </summary>
        private void GetBestFitInfoEx(int SrcWidth, int SrcHeight, int DestWidth, int DestHeight, ref int FitX, ref int FitY, ref int FitWidth, ref int FitHeight)
        {
            int autoWidth;
            int autoHeight;
            if ((SrcWidth > DestWidth) || (SrcHeight > DestHeight))
            {
                double ratioX = (double)DestWidth / SrcWidth;
                double ratioY = (double)DestHeight / SrcHeight;
                // The smaller ratio sets the scale. For 1200x800 into 600x500, ratioX is 0.5 and
                // ratioY is 0.625, so the width is 600 and the height is (int)(800*0.5+0.5) = 400.
                if (ratioX < ratioY)
                {
                    autoWidth = DestWidth;
                    // Adding 0.5 before the int cast rounds to the nearest pixel rather than
                    // truncating.
                    autoHeight = (int)(SrcHeight * ratioX + 0.5);
                }
                else
                {
                    autoHeight = DestHeight;
                    autoWidth = (int)(SrcWidth * ratioY + 0.5);
                }
            }
            else
            {
                // An image that already fits is shown at 1:1, so 300x200 keeps its size.
                autoWidth = SrcWidth;
                autoHeight = SrcHeight;
            }

            FitWidth = autoWidth;
            FitHeight = autoHeight;
            // Centres using integer division: 300x200 gets (150,150), and the 1200x800 case gets
            // (0,50).
            FitX = (DestWidth - autoWidth) / 2;
            FitY = (DestHeight - autoHeight) / 2;
        }

        /// <summary>
        /// Passes the pixels of a second, user-chosen image to ColorTransfer together with the
        /// current source, writes the output into DstBmp, then repaints the result canvas. The
        /// output does not come from ShowProcessingResult, so the next parameter change overwrites
        /// it.
        /// </summary>
        private unsafe void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.Filter = "All files(*.*) |*.*|Bitmap files (*.Bitmap)|*.Bmp|Jpeg files (*.jpg)|*.jpg|Png files (*.png)|*.png";
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                Bitmap open = (Bitmap)Image.FromFile(dlgOpen.FileName);

                // This local SrcBmpData hides the field of the same name. GetImageData and
                // UnlockImageData use the field, while the later open.UnlockBits uses this local.
                BitmapData SrcBmpData = open.LockBits(new Rectangle(0, 0, open.Width, open.Height), ImageLockMode.ReadWrite, open.PixelFormat);

                // Locks SrcBmp and DstBmp, so Src and Dest point at valid pixels for the duration
                // of the call.
                GetImageData();
                // Width, height and stride are passed separately for the chosen image and for the
                // current one, so the two images may differ in size.
                ImageProcessingApi.ColorTransfer((byte*)SrcBmpData.Scan0, Src, Dest, open.Width, open.Height, SrcBmpData.Stride, ImgWidth, ImgHeight, ImgStride);
                UnlockImageData();

                // The chosen image is unlocked and disposed only after the current bitmaps have
                // been released.
                open.UnlockBits(SrcBmpData);
                open.Dispose();
            }

            // Runs whether or not a file was chosen; after a cancel it redraws the unchanged
            // result.
            CanvasDst.Refresh();
        }
        #endregion
    }
}

namespace ImageProcessingTest
{
    partial class FrmTest
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTest));
            this.CmdSave = new System.Windows.Forms.Button();
            this.CmdOpen = new System.Windows.Forms.Button();
            this.ChkFullPreview = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.LblType = new System.Windows.Forms.Label();
            this.LblName = new System.Windows.Forms.Label();
            this.CmbType = new System.Windows.Forms.ComboBox();
            this.CmbName = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.LblTimeUse = new System.Windows.Forms.Label();
            this.ChkParaOne = new System.Windows.Forms.CheckBox();
            this.PanelOne = new System.Windows.Forms.Panel();
            this.LblParaOneValue = new System.Windows.Forms.Label();
            this.CmbParaOne = new System.Windows.Forms.ComboBox();
            this.LblParaOne = new System.Windows.Forms.Label();
            this.PanelTwo = new System.Windows.Forms.Panel();
            this.LblParaTwoValue = new System.Windows.Forms.Label();
            this.CmbParaTwo = new System.Windows.Forms.ComboBox();
            this.LblParaTwo = new System.Windows.Forms.Label();
            this.PanelThree = new System.Windows.Forms.Panel();
            this.LblParaThreeValue = new System.Windows.Forms.Label();
            this.CmbParaThree = new System.Windows.Forms.ComboBox();
            this.LblParaThree = new System.Windows.Forms.Label();
            this.PanelFive = new System.Windows.Forms.Panel();
            this.LblParaFiveValue = new System.Windows.Forms.Label();
            this.CmbParaFive = new System.Windows.Forms.ComboBox();
            this.LblParaFive = new System.Windows.Forms.Label();
            this.PanelFour = new System.Windows.Forms.Panel();
            this.LblParaFourValue = new System.Windows.Forms.Label();
            this.CmbParaFour = new System.Windows.Forms.ComboBox();
            this.LblParaFour = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.CanvasDst = new FlickFreePanel();
            this.CanvasSrc = new FlickFreePanel();
            this.PanelOne.SuspendLayout();
            this.PanelTwo.SuspendLayout();
            this.PanelThree.SuspendLayout();
            this.PanelFive.SuspendLayout();
            this.PanelFour.SuspendLayout();
            this.SuspendLayout();
            // 
            // CmdSave
            // 
            this.CmdSave.Location = new System.Drawing.Point(14, 45);
            this.CmdSave.Name = "CmdSave";
            this.CmdSave.Size = new System.Drawing.Size(76, 29);
            this.CmdSave.TabIndex = 71;
            this.CmdSave.Text = "保存图像";
            this.CmdSave.UseVisualStyleBackColor = true;
            this.CmdSave.Click += new System.EventHandler(this.CmdSave_Click);
            // 
            // CmdOpen
            // 
            this.CmdOpen.Location = new System.Drawing.Point(14, 8);
            this.CmdOpen.Name = "CmdOpen";
            this.CmdOpen.Size = new System.Drawing.Size(76, 29);
            this.CmdOpen.TabIndex = 70;
            this.CmdOpen.Text = "打开图像";
            this.CmdOpen.UseVisualStyleBackColor = true;
            this.CmdOpen.Click += new System.EventHandler(this.CmdOpen_Click);
            // 
            // ChkFullPreview
            // 
            this.ChkFullPreview.AutoSize = true;
            this.ChkFullPreview.Checked = true;
            this.ChkFullPreview.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkFullPreview.Location = new System.Drawing.Point(18, 82);
            this.ChkFullPreview.Name = "ChkFullPreview";
            this.ChkFullPreview.Size = new System.Drawing.Size(72, 16);
            this.ChkFullPreview.TabIndex = 78;
            this.ChkFullPreview.Text = "完整预览";
            this.ChkFullPreview.UseVisualStyleBackColor = true;
            this.ChkFullPreview.CheckedChanged += new System.EventHandler(this.ChkFullPreview_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label1.Location = new System.Drawing.Point(-41, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1985, 12);
            this.label1.TabIndex = 79;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // LblType
            // 
            this.LblType.AutoSize = true;
            this.LblType.Location = new System.Drawing.Point(107, 16);
            this.LblType.Name = "LblType";
            this.LblType.Size = new System.Drawing.Size(59, 12);
            this.LblType.TabIndex = 80;
            this.LblType.Text = "算法类型:";
            // 
            // LblName
            // 
            this.LblName.AutoSize = true;
            this.LblName.Location = new System.Drawing.Point(107, 51);
            this.LblName.Name = "LblName";
            this.LblName.Size = new System.Drawing.Size(59, 12);
            this.LblName.TabIndex = 81;
            this.LblName.Text = "算法名称:";
            // 
            // CmbType
            // 
            this.CmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbType.FormattingEnabled = true;
            this.CmbType.Location = new System.Drawing.Point(172, 12);
            this.CmbType.Name = "CmbType";
            this.CmbType.Size = new System.Drawing.Size(172, 20);
            this.CmbType.TabIndex = 82;
            this.CmbType.SelectedIndexChanged += new System.EventHandler(this.CmbType_SelectedIndexChanged);
            // 
            // CmbName
            // 
            this.CmbName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CmbName.FormattingEnabled = true;
            this.CmbName.Location = new System.Drawing.Point(172, 48);
            this.CmbName.MaxDropDownItems = 20;
            this.CmbName.Name = "CmbName";
            this.CmbName.Size = new System.Drawing.Size(172, 20);
            this.CmbName.TabIndex = 83;
            this.CmbName.SelectedIndexChanged += new System.EventHandler(this.CmbName_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label3.Location = new System.Drawing.Point(350, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(13, 105);
            this.label3.TabIndex = 85;
            this.label3.Text = "|\r\n|\r\n|\r\n|\r\n|\r\n|\r\n|\r\n|\r\n|\r\n|";
            // 
            // LblTimeUse
            // 
            this.LblTimeUse.AutoSize = true;
            this.LblTimeUse.Location = new System.Drawing.Point(107, 83);
            this.LblTimeUse.Name = "LblTimeUse";
            this.LblTimeUse.Size = new System.Drawing.Size(65, 12);
            this.LblTimeUse.TabIndex = 88;
            this.LblTimeUse.Text = "执行时间：";
            // 
            // ChkParaOne
            // 
            this.ChkParaOne.AutoSize = true;
            this.ChkParaOne.Location = new System.Drawing.Point(382, 85);
            this.ChkParaOne.Name = "ChkParaOne";
            this.ChkParaOne.Size = new System.Drawing.Size(90, 16);
            this.ChkParaOne.TabIndex = 89;
            this.ChkParaOne.Text = "选择性参数1";
            this.ChkParaOne.UseVisualStyleBackColor = true;
            this.ChkParaOne.CheckedChanged += new System.EventHandler(this.ChkParaOne_CheckedChanged);
            // 
            // PanelOne
            // 
            this.PanelOne.Controls.Add(this.LblParaOneValue);
            this.PanelOne.Controls.Add(this.CmbParaOne);
            this.PanelOne.Controls.Add(this.LblParaOne);
            this.PanelOne.Location = new System.Drawing.Point(369, 8);
            this.PanelOne.Name = "PanelOne";
            this.PanelOne.Size = new System.Drawing.Size(280, 35);
            this.PanelOne.TabIndex = 90;
            // 
            // LblParaOneValue
            // 
            this.LblParaOneValue.AutoSize = true;
            this.LblParaOneValue.Location = new System.Drawing.Point(216, 12);
            this.LblParaOneValue.Name = "LblParaOneValue";
            this.LblParaOneValue.Size = new System.Drawing.Size(59, 12);
            this.LblParaOneValue.TabIndex = 90;
            this.LblParaOneValue.Text = "参数1值：";
            // 
            // CmbParaOne
            // 
            this.CmbParaOne.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbParaOne.FormattingEnabled = true;
            this.CmbParaOne.Location = new System.Drawing.Point(93, 9);
            this.CmbParaOne.MaxDropDownItems = 50;
            this.CmbParaOne.Name = "CmbParaOne";
            this.CmbParaOne.Size = new System.Drawing.Size(117, 20);
            this.CmbParaOne.TabIndex = 89;
            this.CmbParaOne.SelectedIndexChanged += new System.EventHandler(this.CmbParaOne_SelectedIndexChanged);
            this.CmbParaOne.TextChanged += new System.EventHandler(this.CmbParaOne_TextChanged);
            // 
            // LblParaOne
            // 
            this.LblParaOne.AutoSize = true;
            this.LblParaOne.Location = new System.Drawing.Point(11, 12);
            this.LblParaOne.Name = "LblParaOne";
            this.LblParaOne.Size = new System.Drawing.Size(47, 12);
            this.LblParaOne.TabIndex = 88;
            this.LblParaOne.Text = "参数1：";
            // 
            // PanelTwo
            // 
            this.PanelTwo.Controls.Add(this.LblParaTwoValue);
            this.PanelTwo.Controls.Add(this.CmbParaTwo);
            this.PanelTwo.Controls.Add(this.LblParaTwo);
            this.PanelTwo.Location = new System.Drawing.Point(664, 8);
            this.PanelTwo.Name = "PanelTwo";
            this.PanelTwo.Size = new System.Drawing.Size(280, 35);
            this.PanelTwo.TabIndex = 91;
            // 
            // LblParaTwoValue
            // 
            this.LblParaTwoValue.AutoSize = true;
            this.LblParaTwoValue.Location = new System.Drawing.Point(216, 12);
            this.LblParaTwoValue.Name = "LblParaTwoValue";
            this.LblParaTwoValue.Size = new System.Drawing.Size(59, 12);
            this.LblParaTwoValue.TabIndex = 90;
            this.LblParaTwoValue.Text = "参数2值：";
            // 
            // CmbParaTwo
            // 
            this.CmbParaTwo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbParaTwo.FormattingEnabled = true;
            this.CmbParaTwo.Location = new System.Drawing.Point(93, 9);
            this.CmbParaTwo.MaxDropDownItems = 50;
            this.CmbParaTwo.Name = "CmbParaTwo";
            this.CmbParaTwo.Size = new System.Drawing.Size(117, 20);
            this.CmbParaTwo.TabIndex = 89;
            this.CmbParaTwo.SelectedIndexChanged += new System.EventHandler(this.CmbParaTwo_SelectedIndexChanged);
            this.CmbParaTwo.TextChanged += new System.EventHandler(this.CmbParaTwo_TextChanged);
            // 
            // LblParaTwo
            // 
            this.LblParaTwo.AutoSize = true;
            this.LblParaTwo.Location = new System.Drawing.Point(16, 13);
            this.LblParaTwo.Name = "LblParaTwo";
            this.LblParaTwo.Size = new System.Drawing.Size(47, 12);
            this.LblParaTwo.TabIndex = 88;
            this.LblParaTwo.Text = "参数2：";
            // 
            // PanelThree
            // 
            this.PanelThree.Controls.Add(this.LblParaThreeValue);
            this.PanelThree.Controls.Add(this.CmbParaThree);
            this.PanelThree.Controls.Add(this.LblParaThree);
            this.PanelThree.Location = new System.Drawing.Point(950, 8);
            this.PanelThree.Name = "PanelThree";
            this.PanelThree.Size = new System.Drawing.Size(280, 35);
            this.PanelThree.TabIndex = 92;
            // 
            // LblParaThreeValue
            // 
            this.LblParaThreeValue.AutoSize = true;
            this.LblParaThreeValue.Location = new System.Drawing.Point(216, 12);
            this.LblParaThreeValue.Name = "LblParaThreeValue";
            this.LblParaThreeValue.Size = new System.Drawing.Size(59, 12);
            this.LblParaThreeValue.TabIndex = 90;
            this.LblParaThreeValue.Text = "参数3值：";
            // 
            // CmbParaThree
            // 
            this.CmbParaThree.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbParaThree.FormattingEnabled = true;
            this.CmbParaThree.Location = new System.Drawing.Point(93, 9);
            this.CmbParaThree.MaxDropDownItems = 50;
            this.CmbParaThree.Name = "CmbParaThree";
            this.CmbParaThree.Size = new System.Drawing.Size(117, 20);
            this.CmbParaThree.TabIndex = 89;
            this.CmbParaThree.SelectedIndexChanged += new System.EventHandler(this.CmbParaThree_SelectedIndexChanged);
            // 
            // LblParaThree
            // 
            this.LblParaThree.AutoSize = true;
            this.LblParaThree.Location = new System.Drawing.Point(16, 13);
            this.LblParaThree.Name = "LblParaThree";
            this.LblParaThree.Size = new System.Drawing.Size(47, 12);
            this.LblParaThree.TabIndex = 88;
            this.LblParaThree.Text = "参数3：";
            // 
            // PanelFive
            // 
            this.PanelFive.Controls.Add(this.LblParaFiveValue);
            this.PanelFive.Controls.Add(this.CmbParaFive);
            this.PanelFive.Controls.Add(this.LblParaFive);
            this.PanelFive.Location = new System.Drawing.Point(664, 49);
            this.PanelFive.Name = "PanelFive";
            this.PanelFive.Size = new System.Drawing.Size(280, 35);
            this.PanelFive.TabIndex = 94;
            // 
            // LblParaFiveValue
            // 
            this.LblParaFiveValue.AutoSize = true;
            this.LblParaFiveValue.Location = new System.Drawing.Point(216, 12);
            this.LblParaFiveValue.Name = "LblParaFiveValue";
            this.LblParaFiveValue.Size = new System.Drawing.Size(59, 12);
            this.LblParaFiveValue.TabIndex = 90;
            this.LblParaFiveValue.Text = "参数5值：";
            // 
            // CmbParaFive
            // 
            this.CmbParaFive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbParaFive.FormattingEnabled = true;
            this.CmbParaFive.Location = new System.Drawing.Point(93, 9);
            this.CmbParaFive.MaxDropDownItems = 50;
            this.CmbParaFive.Name = "CmbParaFive";
            this.CmbParaFive.Size = new System.Drawing.Size(117, 20);
            this.CmbParaFive.TabIndex = 89;
            this.CmbParaFive.SelectedIndexChanged += new System.EventHandler(this.CmbParaFive_SelectedIndexChanged);
            // 
            // LblParaFive
            // 
            this.LblParaFive.AutoSize = true;
            this.LblParaFive.Location = new System.Drawing.Point(16, 13);
            this.LblParaFive.Name = "LblParaFive";
            this.LblParaFive.Size = new System.Drawing.Size(47, 12);
            this.LblParaFive.TabIndex = 88;
            this.LblParaFive.Text = "参数5：";
            // 
            // PanelFour
            // 
            this.PanelFour.Controls.Add(this.LblParaFourValue);
            this.PanelFour.Controls.Add(this.CmbParaFour);
            this.PanelFour.Controls.Add(this.LblParaFour);
            this.PanelFour.Location = new System.Drawing.Point(369, 49);
            this.PanelFour.Name = "PanelFour";
            this.PanelFour.Size = new System.Drawing.Size(280, 35);
            this.PanelFour.TabIndex = 93;
            // 
            // LblParaFourValue
            // 
            this.LblParaFourValue.AutoSize = true;
            this.LblParaFourValue.Location = new System.Drawing.Point(216, 12);
            this.LblParaFourValue.Name = "LblParaFourValue";
            this.LblParaFourValue.Size = new System.Drawing.Size(59, 12);
            this.LblParaFourValue.TabIndex = 90;
            this.LblParaFourValue.Text = "参数4值：";
            // 
            // CmbParaFour
            // 
            this.CmbParaFour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbParaFour.FormattingEnabled = true;
            this.CmbParaFour.Location = new System.Drawing.Point(93, 9);
            this.CmbParaFour.MaxDropDownItems = 50;
            this.CmbParaFour.Name = "CmbParaFour";
            this.CmbParaFour.Size = new System.Drawing.Size(117, 20);
            this.CmbParaFour.TabIndex = 89;
            this.CmbParaFour.SelectedIndexChanged += new System.EventHandler(this.CmbParaFour_SelectedIndexChanged);
            // 
            // LblParaFour
            // 
            this.LblParaFour.AutoSize = true;
            this.LblParaFour.Location = new System.Drawing.Point(11, 12);
            this.LblParaFour.Name = "LblParaFour";
            this.LblParaFour.Size = new System.Drawing.Size(47, 12);
            this.LblParaFour.TabIndex = 88;
            this.LblParaFour.Text = "参数4：";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(1098, 66);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(76, 29);
            this.button1.TabIndex = 95;
            this.button1.Text = "颜色转移";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // CanvasDst
            // 
            this.CanvasDst.Location = new System.Drawing.Point(628, 119);
            this.CanvasDst.Name = "CanvasDst";
            this.CanvasDst.Size = new System.Drawing.Size(600, 500);
            this.CanvasDst.TabIndex = 0;
            this.CanvasDst.Paint += new System.Windows.Forms.PaintEventHandler(this.CanvasDst_Paint);
            this.CanvasDst.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CanvasDst_MouseDown);
            // 
            // CanvasSrc
            // 
            this.CanvasSrc.Location = new System.Drawing.Point(12, 119);
            this.CanvasSrc.Name = "CanvasSrc";
            this.CanvasSrc.Size = new System.Drawing.Size(600, 500);
            this.CanvasSrc.TabIndex = 96;
            this.CanvasSrc.Paint += new System.Windows.Forms.PaintEventHandler(this.CanvasSrc_Paint);
            this.CanvasSrc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CanvasSrc_MouseDown);
            // 
            // FrmTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1242, 627);
            this.Controls.Add(this.CanvasDst);
            this.Controls.Add(this.CanvasSrc);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.PanelFive);
            this.Controls.Add(this.PanelThree);
            this.Controls.Add(this.PanelFour);
            this.Controls.Add(this.PanelTwo);
            this.Controls.Add(this.PanelOne);
            this.Controls.Add(this.ChkParaOne);
            this.Controls.Add(this.LblTimeUse);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.CmbName);
            this.Controls.Add(this.CmbType);
            this.Controls.Add(this.LblName);
            this.Controls.Add(this.LblType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ChkFullPreview);
            this.Controls.Add(this.CmdSave);
            this.Controls.Add(this.CmdOpen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FrmTest";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "测试程序";
            this.Load += new System.EventHandler(this.FrmTest_Load);
            this.PanelOne.ResumeLayout(false);
            this.PanelOne.PerformLayout();
            this.PanelTwo.ResumeLayout(false);
            this.PanelTwo.PerformLayout();
            this.PanelThree.ResumeLayout(false);
            this.PanelThree.PerformLayout();
            this.PanelFive.ResumeLayout(false);
            this.PanelFive.PerformLayout();
            this.PanelFour.ResumeLayout(false);
            this.PanelFour.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button CmdSave;
        private System.Windows.Forms.Button CmdOpen;
        private System.Windows.Forms.CheckBox ChkFullPreview;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LblType;
        private System.Windows.Forms.Label LblName;
        private System.Windows.Forms.ComboBox CmbType;
        private System.Windows.Forms.ComboBox CmbName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label LblTimeUse;
        private System.Windows.Forms.CheckBox ChkParaOne;
        private System.Windows.Forms.Panel PanelOne;
        private System.Windows.Forms.Label LblParaOneValue;
        private System.Windows.Forms.ComboBox CmbParaOne;
        private System.Windows.Forms.Label LblParaOne;
        private System.Windows.Forms.Panel PanelTwo;
        private System.Windows.Forms.Label LblParaTwoValue;
        private System.Windows.Forms.ComboBox CmbParaTwo;
        private System.Windows.Forms.Label LblParaTwo;
        private System.Windows.Forms.Panel PanelThree;
        private System.Windows.Forms.Label LblParaThreeValue;
        private System.Windows.Forms.ComboBox CmbParaThree;
        private System.Windows.Forms.Label LblParaThree;
        private System.Windows.Forms.Panel PanelFive;
        private System.Windows.Forms.Label LblParaFiveValue;
        private System.Windows.Forms.ComboBox CmbParaFive;
        private System.Windows.Forms.Label LblParaFive;
        private System.Windows.Forms.Panel PanelFour;
        private System.Windows.Forms.Label LblParaFourValue;
        private System.Windows.Forms.ComboBox CmbParaFour;
        private System.Windows.Forms.Label LblParaFour;
        private System.Windows.Forms.Button button1;
        private FlickFreePanel CanvasSrc;
        private FlickFreePanel CanvasDst;
    }
}

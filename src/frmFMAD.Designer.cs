namespace GmadConvGUI
{
    partial class frmFMAD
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnConvertSingleFile = new System.Windows.Forms.Button();
            this.OFD = new System.Windows.Forms.OpenFileDialog();
            this.btnConvertFolder = new System.Windows.Forms.Button();
            this.FBD = new System.Windows.Forms.FolderBrowserDialog();
            this.txtOut = new System.Windows.Forms.TextBox();
            this.pnlRightside = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.SafeCloser = new System.Windows.Forms.Timer(this.components);
            this.pnlRightside.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnConvertSingleFile
            // 
            this.btnConvertSingleFile.Location = new System.Drawing.Point(12, 12);
            this.btnConvertSingleFile.Name = "btnConvertSingleFile";
            this.btnConvertSingleFile.Size = new System.Drawing.Size(169, 23);
            this.btnConvertSingleFile.TabIndex = 0;
            this.btnConvertSingleFile.Text = "Convert a Single File";
            this.btnConvertSingleFile.UseVisualStyleBackColor = true;
            this.btnConvertSingleFile.Click += new System.EventHandler(this.btnConvertSingleFile_Click);
            // 
            // OFD
            // 
            this.OFD.Filter = "GMA file|*.gma";
            // 
            // btnConvertFolder
            // 
            this.btnConvertFolder.Location = new System.Drawing.Point(5, 12);
            this.btnConvertFolder.Name = "btnConvertFolder";
            this.btnConvertFolder.Size = new System.Drawing.Size(169, 23);
            this.btnConvertFolder.TabIndex = 1;
            this.btnConvertFolder.Text = "Convert a Folder";
            this.btnConvertFolder.UseVisualStyleBackColor = true;
            this.btnConvertFolder.Click += new System.EventHandler(this.btnConvertFolder_Click);
            // 
            // txtOut
            // 
            this.txtOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtOut.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOut.Location = new System.Drawing.Point(0, 45);
            this.txtOut.Multiline = true;
            this.txtOut.Name = "txtOut";
            this.txtOut.Size = new System.Drawing.Size(383, 349);
            this.txtOut.TabIndex = 2;
            this.txtOut.TextChanged += new System.EventHandler(this.txtOut_TextChanged);
            this.txtOut.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOut_KeyPress);
            // 
            // pnlRightside
            // 
            this.pnlRightside.Controls.Add(this.btnConvertFolder);
            this.pnlRightside.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRightside.Location = new System.Drawing.Point(197, 0);
            this.pnlRightside.Name = "pnlRightside";
            this.pnlRightside.Size = new System.Drawing.Size(186, 45);
            this.pnlRightside.TabIndex = 3;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.btnConvertSingleFile);
            this.pnlTop.Controls.Add(this.pnlRightside);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(383, 45);
            this.pnlTop.TabIndex = 2;
            // 
            // SafeCloser
            // 
            this.SafeCloser.Interval = 1000;
            this.SafeCloser.Tick += new System.EventHandler(this.SafeCloser_Tick);
            // 
            // frmFMAD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 394);
            this.Controls.Add(this.txtOut);
            this.Controls.Add(this.pnlTop);
            this.MinimumSize = new System.Drawing.Size(378, 394);
            this.Name = "frmFMAD";
            this.Text = "GMA File Converter";
            this.Load += new System.EventHandler(this.frmFMAD_Load);
            this.pnlRightside.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnConvertSingleFile;
        private System.Windows.Forms.OpenFileDialog OFD;
        private System.Windows.Forms.Button btnConvertFolder;
        private System.Windows.Forms.FolderBrowserDialog FBD;
        private System.Windows.Forms.TextBox txtOut;
        private System.Windows.Forms.Panel pnlRightside;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Timer SafeCloser;
    }
}

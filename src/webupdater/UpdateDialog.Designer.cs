namespace melremex.navrepo.webupdater
{
  partial class UpdateDialog
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox gboxVersions;
    private System.Windows.Forms.Button btnCheck;
    private System.Windows.Forms.Label txtLastVersion;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label txtCurVersion;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel pnlButtons;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnUpdate;
    private System.Windows.Forms.GroupBox gboxFeatures;
    private System.Windows.Forms.WebBrowser webFeatures;
    private System.Windows.Forms.ProgressBar pbarDownload;
    private System.ComponentModel.BackgroundWorker worker;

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
      this.gboxVersions = new System.Windows.Forms.GroupBox();
      this.btnCheck = new System.Windows.Forms.Button();
      this.txtLastVersion = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.txtCurVersion = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnUpdate = new System.Windows.Forms.Button();
      this.gboxFeatures = new System.Windows.Forms.GroupBox();
      this.webFeatures = new System.Windows.Forms.WebBrowser();
      this.pbarDownload = new System.Windows.Forms.ProgressBar();
      this.worker = new System.ComponentModel.BackgroundWorker();
      this.gboxVersions.SuspendLayout();
      this.pnlButtons.SuspendLayout();
      this.gboxFeatures.SuspendLayout();
      this.SuspendLayout();
      // 
      // gboxVersions
      // 
      this.gboxVersions.Controls.Add(this.btnCheck);
      this.gboxVersions.Controls.Add(this.txtLastVersion);
      this.gboxVersions.Controls.Add(this.label3);
      this.gboxVersions.Controls.Add(this.txtCurVersion);
      this.gboxVersions.Controls.Add(this.label1);
      this.gboxVersions.Dock = System.Windows.Forms.DockStyle.Top;
      this.gboxVersions.Location = new System.Drawing.Point(0, 0);
      this.gboxVersions.Name = "gboxVersions";
      this.gboxVersions.Size = new System.Drawing.Size(431, 64);
      this.gboxVersions.TabIndex = 1;
      this.gboxVersions.TabStop = false;
      this.gboxVersions.Text = "Versions:";
      // 
      // btnCheck
      // 
      this.btnCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.btnCheck.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnCheck.Location = new System.Drawing.Point(339, 11);
      this.btnCheck.Name = "btnCheck";
      this.btnCheck.Size = new System.Drawing.Size(87, 23);
      this.btnCheck.TabIndex = 4;
      this.btnCheck.Text = "Check";
      this.btnCheck.UseVisualStyleBackColor = true;
      this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
      // 
      // txtLastVersion
      // 
      this.txtLastVersion.AutoSize = true;
      this.txtLastVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.txtLastVersion.Location = new System.Drawing.Point(116, 43);
      this.txtLastVersion.Name = "txtLastVersion";
      this.txtLastVersion.Size = new System.Drawing.Size(20, 16);
      this.txtLastVersion.TabIndex = 3;
      this.txtLastVersion.Text = "   ";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.label3.Location = new System.Drawing.Point(8, 43);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(96, 16);
      this.label3.TabIndex = 2;
      this.label3.Text = "Latest Version:";
      // 
      // txtCurVersion
      // 
      this.txtCurVersion.AutoSize = true;
      this.txtCurVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.txtCurVersion.Location = new System.Drawing.Point(116, 18);
      this.txtCurVersion.Name = "txtCurVersion";
      this.txtCurVersion.Size = new System.Drawing.Size(20, 16);
      this.txtCurVersion.TabIndex = 1;
      this.txtCurVersion.Text = "   ";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.label1.Location = new System.Drawing.Point(8, 18);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(102, 16);
      this.label1.TabIndex = 0;
      this.label1.Text = "Current Version:";
      // 
      // pnlButtons
      // 
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Controls.Add(this.btnUpdate);
      this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlButtons.Location = new System.Drawing.Point(0, 329);
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Size = new System.Drawing.Size(431, 47);
      this.pnlButtons.TabIndex = 2;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnCancel.Location = new System.Drawing.Point(253, 8);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(87, 31);
      this.btnCancel.TabIndex = 8;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnUpdate
      // 
      this.btnUpdate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.btnUpdate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnUpdate.Location = new System.Drawing.Point(90, 8);
      this.btnUpdate.Name = "btnUpdate";
      this.btnUpdate.Size = new System.Drawing.Size(87, 31);
      this.btnUpdate.TabIndex = 7;
      this.btnUpdate.Text = "Download";
      this.btnUpdate.UseVisualStyleBackColor = true;
      this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
      // 
      // gboxFeatures
      // 
      this.gboxFeatures.Controls.Add(this.webFeatures);
      this.gboxFeatures.Controls.Add(this.pbarDownload);
      this.gboxFeatures.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gboxFeatures.Location = new System.Drawing.Point(0, 64);
      this.gboxFeatures.Name = "gboxFeatures";
      this.gboxFeatures.Size = new System.Drawing.Size(431, 265);
      this.gboxFeatures.TabIndex = 5;
      this.gboxFeatures.TabStop = false;
      this.gboxFeatures.Text = "New Features:";
      // 
      // webFeatures
      // 
      this.webFeatures.Dock = System.Windows.Forms.DockStyle.Fill;
      this.webFeatures.Location = new System.Drawing.Point(3, 18);
      this.webFeatures.MinimumSize = new System.Drawing.Size(20, 20);
      this.webFeatures.Name = "webFeatures";
      this.webFeatures.Size = new System.Drawing.Size(425, 221);
      this.webFeatures.TabIndex = 4;
      // 
      // pbarDownload
      // 
      this.pbarDownload.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pbarDownload.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.pbarDownload.Location = new System.Drawing.Point(3, 239);
      this.pbarDownload.Name = "pbarDownload";
      this.pbarDownload.Size = new System.Drawing.Size(425, 23);
      this.pbarDownload.TabIndex = 3;
      this.pbarDownload.Visible = false;
      // 
      // worker
      // 
      this.worker.WorkerReportsProgress = true;
      this.worker.WorkerSupportsCancellation = true;
      // 
      // UpdateDialog
      // 
      this.AcceptButton = this.btnUpdate;
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(431, 376);
      this.Controls.Add(this.gboxFeatures);
      this.Controls.Add(this.pnlButtons);
      this.Controls.Add(this.gboxVersions);
      this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.MaximizeBox = false;
      this.Name = "UpdateDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Product Update";
      this.gboxVersions.ResumeLayout(false);
      this.gboxVersions.PerformLayout();
      this.pnlButtons.ResumeLayout(false);
      this.gboxFeatures.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}

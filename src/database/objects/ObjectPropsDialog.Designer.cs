using System.Windows.Forms;

namespace melremex.navrepo.database.objects {
  partial class ObjectPropsDialog {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
      this.gridObjects = new System.Windows.Forms.DataGridView();
      this.lstPropNames = new System.Windows.Forms.ListBox();
      this.colProperty = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colDatabase = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colRepository = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colLocal = new System.Windows.Forms.DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.gridObjects)).BeginInit();
      this.SuspendLayout();
      // 
      // gridObjects
      // 
      this.gridObjects.AllowUserToAddRows = false;
      this.gridObjects.AllowUserToDeleteRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.AntiqueWhite;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.gridObjects.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.gridObjects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridObjects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colProperty,
            this.colDatabase,
            this.colRepository,
            this.colLocal});
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.gridObjects.DefaultCellStyle = dataGridViewCellStyle2;
      this.gridObjects.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridObjects.EnableHeadersVisualStyles = false;
      this.gridObjects.Location = new System.Drawing.Point(0, 0);
      this.gridObjects.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.gridObjects.Name = "gridObjects";
      this.gridObjects.ReadOnly = true;
      this.gridObjects.RowHeadersWidth = 25;
      this.gridObjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.gridObjects.Size = new System.Drawing.Size(687, 298);
      this.gridObjects.TabIndex = 3;
      // 
      // lstPropNames
      // 
      this.lstPropNames.FormattingEnabled = true;
      this.lstPropNames.ItemHeight = 16;
      this.lstPropNames.Items.AddRange(new object[] {
            "Type",
            "Company",
            "ID",
            "Name",
            "VersionList",
            "BlobSize",
            "LastModified",
            "Modified",
            "Compiled",
            "DbmTableNo",
            "Exists",
            "Modified",
            "Renamed"});
      this.lstPropNames.Location = new System.Drawing.Point(534, 256);
      this.lstPropNames.Name = "lstPropNames";
      this.lstPropNames.Size = new System.Drawing.Size(120, 84);
      this.lstPropNames.TabIndex = 4;
      this.lstPropNames.Visible = false;
      // 
      // colProperty
      // 
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.colProperty.DefaultCellStyle = dataGridViewCellStyle3;
      this.colProperty.FillWeight = 150F;
      this.colProperty.HeaderText = "Property";
      this.colProperty.Name = "colProperty";
      this.colProperty.ReadOnly = true;
      this.colProperty.Width = 150;
      // 
      // colDatabase
      // 
      this.colDatabase.FillWeight = 150F;
      this.colDatabase.HeaderText = "Database";
      this.colDatabase.Name = "colDatabase";
      this.colDatabase.ReadOnly = true;
      this.colDatabase.Width = 150;
      // 
      // colRepository
      // 
      this.colRepository.FillWeight = 150F;
      this.colRepository.HeaderText = "Repository";
      this.colRepository.Name = "colRepository";
      this.colRepository.ReadOnly = true;
      this.colRepository.Width = 150;
      // 
      // colLocal
      // 
      this.colLocal.FillWeight = 150F;
      this.colLocal.HeaderText = "LocalConfig";
      this.colLocal.Name = "colLocal";
      this.colLocal.ReadOnly = true;
      this.colLocal.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colLocal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.colLocal.Width = 150;
      // 
      // ObjectPropsDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(687, 298);
      this.Controls.Add(this.lstPropNames);
      this.Controls.Add(this.gridObjects);
      this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.Name = "ObjectPropsDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Object Details";
      ((System.ComponentModel.ISupportInitialize)(this.gridObjects)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private DataGridView gridObjects;
    private ListBox lstPropNames;
    private DataGridViewTextBoxColumn colProperty;
    private DataGridViewTextBoxColumn colDatabase;
    private DataGridViewTextBoxColumn colRepository;
    private DataGridViewTextBoxColumn colLocal;
  }
}

/*
 * Lists the objects an ignore manager currently ignores in a read-only grid and lets the user take
 * some of them off that list. The Load handler fills the grid, stores each row's IgnoreObjectData
 * in its Tag, and sorts by type, company and ID. The right-click menu's Remove action drops the
 * selected rows and collects their data objects. Nothing reaches the ignore manager until OK: only
 * then, and only if something was removed, are the removals applied and the list saved for the
 * given root folder and database. Cancel discards them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.logic;
using melremex.navrepo.tools;
using melremex.navrepo.Properties;

namespace melremex.navrepo.main
{
	public class IgnoredObjectsDialog : Form
	{
		public IgnoredObjectsDialog(
			IgnoreManager ignoreManager,
			FolderData rootFolder,
			DatabaseInfo dbInfo)
		{
			// info objects
			this.ignoreManager = ignoreManager;
			this.rootFolder = rootFolder;
			this.dbInfo = dbInfo;

			// standard controls
			Icon = ResUtils.GetApplicationIcon();
			this.InitializeComponent();

			// events
			Load += new EventHandler(IgnoredObjectsDialog_Load);

			gridObjects.CellMouseClick += new DataGridViewCellMouseEventHandler(gridObjects_CellMouseClick);
			gridObjects.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(gridObjects_ColumnHeaderMouseClick);
			gridObjects.CellFormatting += new DataGridViewCellFormattingEventHandler(gridObjects_CellFormatting);

			// Create the column comparer and set the sort column.
			this.columnSorter = new DataGridComparer(this.gridObjects);
			// Three keys, the same number of columns SortByDefaultColumns passes in.
			this.columnSorter.MaxSortColumns = 3;
		}
		#region private members
		/// <summary>
		/// Caption as it was before the object count was appended, so the count can be rebuilt
		/// after removals without stacking suffixes.
		/// </summary>
		private string sTitleText = String.Empty;
		private IgnoreManager ignoreManager;
		private FolderData rootFolder;
		private DatabaseInfo dbInfo;

		private List<IgnoreObjectData> alIgnoredObjects;
		/// <summary>
		/// Removals pending until OK. The caption count is alIgnoredObjects.Count minus this list's
		/// count, e.g. 12 - 3 shows 9.
		/// </summary>
		private List<IgnoreObjectData> alRemovedObjects;
		private DataGridComparer columnSorter;
		/// <summary>
		/// Set only in btnOK_Click, so it stays false after Cancel or after OK with no removals.
		/// </summary>
		private bool bAnythingChanged;
		#endregion
		public bool IsAnythingChanged
		{
			get { return bAnythingChanged; }
		}
		#region event handling
		private void IgnoredObjectsDialog_Load(object sender, EventArgs e)
		{
			try
			{
				// add objects to list
				this.alIgnoredObjects = ignoreManager.IgnoredObjs;
				this.alRemovedObjects = new List<IgnoreObjectData>();

				this.sTitleText = this.Text;
				this.Text = this.sTitleText + " - " + alIgnoredObjects.Count + " " + LangUtils.GetResString("tipObjects");

				int rowIndex;
				DataGridViewRow row;
				foreach (IgnoreObjectData ignObj in alIgnoredObjects)
				{
					rowIndex = gridObjects.Rows.Add();
					row = gridObjects.Rows[rowIndex];

					// Raw values are stored here; gridObjects_CellFormatting turns type, date, ID
					// and the image flag into display values.
					row.Cells["colObjType"].Value = ignObj.ObjType;
					row.Cells["colCompanyName"].Value = ignObj.CompanyName;
					row.Cells["colObjID"].Value = ignObj.ObjID;
					row.Cells["colObjName"].Value = ignObj.ObjName;
					row.Cells["colAddedOn"].Value = ignObj.AddedOn;
					row.Cells["colAddedBy"].Value = ignObj.AddedBy;
					// True when ObjID is -1. The formatting handler shows such rows with the
					// folder image and a blank ID; all others get the "unchanged" image.
					row.Cells["colTypeImg"].Value = (ignObj.ObjID == -1);

					// The Tag lets the remove action recover the data object however the rows have
					// been sorted.
					row.Tag = ignObj;
				}
				this.gridObjects.EndEdit();

				// resize and sort window
				this.SortByDefaultColumns();

				// select first row
				if (gridObjects.Rows.Count > 0)
				{
					// Done after sorting, so the selection starts on the top row of the sorted
					// order.
					gridObjects.CurrentCell = gridObjects.Rows[0].Cells[0];
				}
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		private void gridObjects_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Header clicks report -1 for the row or column index.
			if (e.RowIndex < 0 || e.ColumnIndex < 0) // wrong position
				return;

			try
			{
				// always select the row, if right-clicke, select the cell as well
				if (!gridObjects.Rows[e.RowIndex].Selected)
				{
					gridObjects.Rows[e.RowIndex].Selected = true;
					gridObjects.CurrentCell = gridObjects[e.ColumnIndex, e.RowIndex];
				}

				// popup menu for the row
				if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0 && !menuObjects.Visible)
				{
					// e.Location is relative to the cell, so adding it to the cell's top-left
					// gives the click point in grid coordinates for the menu.
					Point p = gridObjects.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true).Location;
					p.X = p.X + e.Location.X;
					p.Y = p.Y + e.Location.Y;
					menuObjects.Show(gridObjects, p);
				}
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		private void gridObjects_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.Value == null || e.Value is DBNull)
				return;
			try
			{
				string colName = gridObjects.Columns[e.ColumnIndex].Name;
				if (colName == "colAddedOn" || colName == "colModifiedOn")
				{
					e.Value = DateUtils.DateTimeToString(Convert.ToDateTime(e.Value));
					e.FormattingApplied = true;
				}
				else if (colName == "colObjType")
				{
					e.Value = NavUtils.GetObjTypeName(Convert.ToInt32(e.Value));
					e.FormattingApplied = true;
				}
				else if (colName == "colObjID")
				{
					Int32 nID = Convert.ToInt32(e.Value);
					// -1 is shown as an empty cell instead of a number.
					e.Value = ((nID != -1) ? (object)nID : DBNull.Value);
				}
				else if (colName == "colTypeImg")
				{
					// The cell still holds the boolean set on load; it is swapped for a resource
					// image here.
					bool bFolder = Convert.ToBoolean(e.Value);
					string sKey = (bFolder) ? "folder" : "unchanged";
					e.Value = (Image)Resources.ResourceManager.GetObject(sKey);
				}
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		private void gridObjects_ColumnHeaderMouseClick(
					object sender,
					DataGridViewCellMouseEventArgs e)
		{
			// wrong header - do not sort
			if (this.gridObjects.Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.NotSortable)
				return;

			try
			{
				// The modifier keys held during the click are passed to the comparer together with
				// the clicked column.
				this.columnSorter.SetSortColumn(e.ColumnIndex, Control.ModifierKeys);
				this.gridObjects.Sort(this.columnSorter);

				// Programmatic mode keeps the grid from sorting this column on its own, so later
				// clicks on this header are sorted only through the comparer.
				this.gridObjects.Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		private void SortByDefaultColumns()
		{
			try
			{
				// Default order: type, then company, then ID.
				DataGridViewColumn[] cols = new DataGridViewColumn[] { colObjType, colCompanyName, colObjID };
				this.columnSorter.SetSortedColumns(cols);
				gridObjects.Sort(columnSorter);
				foreach (DataGridViewColumn col in cols)
				{
					col.SortMode = DataGridViewColumnSortMode.Programmatic;
				}
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		// BUTTONS //////////////////////////////////////////////////////////////////
		private void menuObjectsRemove_Click(object sender, EventArgs e)
		{
			if (!Globals.AskAreYouSure())
				return;

			try
			{
				// store for confirm on OK button, if anything selected has chanced
				foreach (DataGridViewRow row in this.gridObjects.SelectedRows)
				{
					// Data objects are collected before any row is removed, because removing rows
					// changes SelectedRows.
					IgnoreObjectData ign = (IgnoreObjectData)row.Tag;
					this.alRemovedObjects.Add(ign);
				}

				// remove objects from grid
				int i;
				// Walks the selection from the end so each removal does not shift the selected
				// rows still to be visited.
				for (i = gridObjects.SelectedRows.Count - 1; i >= 0; i--)
				{
					DataGridViewRow row = gridObjects.SelectedRows[i];
					gridObjects.Rows.Remove(row);
				}
				this.Text = this.sTitleText + " - " + (alIgnoredObjects.Count - alRemovedObjects.Count) + " " + LangUtils.GetResString("tipObjects");
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// With no removals the manager is left alone and nothing is saved.
				this.bAnythingChanged = (alRemovedObjects.Count > 0);
				if (bAnythingChanged)
				{
					ignoreManager.RemoveObjectsFromIgnoreList(alRemovedObjects);
					// Saves the list only after the removals have been applied to the manager.
					ignoreManager.SaveIgnoreObjsXml(rootFolder, dbInfo);
				}

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// No removals are passed on, so the pending list is dropped with the dialog.
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}
		#endregion

		#region designer
		private System.ComponentModel.IContainer components;
		private ContextMenuStrip menuObjects;
		private ToolStripMenuItem menuObjectsRemove;
		private Panel pnlButtons;
		private Button btnCancel;
		private Button btnOK;
		private GroupBox gboxObjects;
		private DataGridView gridObjects;
		private Label lblInfo;
		private DataGridViewImageColumn colTypeImg;
		private DataGridViewTextBoxColumn colObjType;
		private DataGridViewTextBoxColumn colObjID;
		private DataGridViewTextBoxColumn colObjName;
		private DataGridViewTextBoxColumn colCompanyName;
		private DataGridViewTextBoxColumn colAddedOn;
		private DataGridViewTextBoxColumn colAddedBy;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// menuObjects is not assigned as the grid's ContextMenuStrip. gridObjects_CellMouseClick
		/// shows it after selecting the clicked row. btnOK sets no DialogResult of its own, so
		/// btnOK_Click sets the result.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle idStyle = new DataGridViewCellStyle();
			this.menuObjects = new ContextMenuStrip(this.components);
			this.menuObjectsRemove = new ToolStripMenuItem();
			this.pnlButtons = new Panel();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.gboxObjects = new GroupBox();
			this.gridObjects = new DataGridView();
			this.colTypeImg = new DataGridViewImageColumn();
			this.colObjType = new DataGridViewTextBoxColumn();
			this.colObjID = new DataGridViewTextBoxColumn();
			this.colObjName = new DataGridViewTextBoxColumn();
			this.colCompanyName = new DataGridViewTextBoxColumn();
			this.colAddedOn = new DataGridViewTextBoxColumn();
			this.colAddedBy = new DataGridViewTextBoxColumn();
			this.lblInfo = new Label();
			this.menuObjects.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.gboxObjects.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.gridObjects).BeginInit();
			this.SuspendLayout();
			// 
			// menuObjects
			// 
			this.menuObjects.Items.AddRange(new ToolStripItem[] { this.menuObjectsRemove });
			this.menuObjects.Name = "menuObjects";
			this.menuObjects.Size = new Size(185, 26);
			// 
			// menuObjectsRemove
			// 
			this.menuObjectsRemove.Name = "menuObjectsRemove";
			this.menuObjectsRemove.Size = new Size(184, 22);
			this.menuObjectsRemove.Text = "Remove from the list";
			this.menuObjectsRemove.Click += new EventHandler(this.menuObjectsRemove_Click);
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnOK);
			this.pnlButtons.Dock = DockStyle.Bottom;
			this.pnlButtons.Location = new Point(0, 314);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new Size(812, 44);
			this.pnlButtons.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(482, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(89, 32);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(258, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(93, 32);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// gboxObjects
			// 
			this.gboxObjects.Controls.Add(this.gridObjects);
			this.gboxObjects.Controls.Add(this.lblInfo);
			this.gboxObjects.Dock = DockStyle.Fill;
			this.gboxObjects.Location = new Point(0, 0);
			this.gboxObjects.Name = "gboxObjects";
			this.gboxObjects.Size = new Size(812, 314);
			this.gboxObjects.TabIndex = 2;
			this.gboxObjects.TabStop = false;
			// 
			// gridObjects
			// 
			this.gridObjects.AllowUserToAddRows = false;
			this.gridObjects.AllowUserToDeleteRows = false;
			alternatingStyle.WrapMode = DataGridViewTriState.True;
			this.gridObjects.AlternatingRowsDefaultCellStyle = alternatingStyle;
			this.gridObjects.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridObjects.Columns.AddRange(new DataGridViewColumn[] {
				this.colTypeImg,
				this.colObjType,
				this.colObjID,
				this.colObjName,
				this.colCompanyName,
				this.colAddedOn,
				this.colAddedBy});
			defaultStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultStyle.BackColor = SystemColors.Window;
			defaultStyle.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			defaultStyle.ForeColor = SystemColors.ControlText;
			defaultStyle.SelectionBackColor = SystemColors.Highlight;
			defaultStyle.SelectionForeColor = SystemColors.HighlightText;
			defaultStyle.WrapMode = DataGridViewTriState.True;
			this.gridObjects.DefaultCellStyle = defaultStyle;
			this.gridObjects.Dock = DockStyle.Fill;
			this.gridObjects.EnableHeadersVisualStyles = false;
			this.gridObjects.Location = new Point(3, 56);
			this.gridObjects.Name = "gridObjects";
			this.gridObjects.ReadOnly = true;
			this.gridObjects.RowHeadersWidth = 22;
			this.gridObjects.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.gridObjects.Size = new Size(806, 255);
			this.gridObjects.TabIndex = 1;
			// 
			// colTypeImg
			// 
			this.colTypeImg.FillWeight = 20F;
			this.colTypeImg.HeaderText = "*";
			this.colTypeImg.Name = "colTypeImg";
			this.colTypeImg.ReadOnly = true;
			this.colTypeImg.Resizable = DataGridViewTriState.True;
			this.colTypeImg.SortMode = DataGridViewColumnSortMode.Automatic;
			this.colTypeImg.Width = 20;
			// 
			// colObjType
			// 
			this.colObjType.FillWeight = 70F;
			this.colObjType.HeaderText = "Type";
			this.colObjType.Name = "colObjType";
			this.colObjType.ReadOnly = true;
			this.colObjType.Width = 70;
			// 
			// colObjID
			// 
			idStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			this.colObjID.DefaultCellStyle = idStyle;
			this.colObjID.FillWeight = 80F;
			this.colObjID.HeaderText = "ID";
			this.colObjID.Name = "colObjID";
			this.colObjID.ReadOnly = true;
			this.colObjID.Width = 80;
			// 
			// colObjName
			// 
			this.colObjName.FillWeight = 250F;
			this.colObjName.HeaderText = "Name";
			this.colObjName.Name = "colObjName";
			this.colObjName.ReadOnly = true;
			this.colObjName.Width = 250;
			// 
			// colCompanyName
			// 
			this.colCompanyName.HeaderText = "Company";
			this.colCompanyName.Name = "colCompanyName";
			this.colCompanyName.ReadOnly = true;
			// 
			// colAddedOn
			// 
			this.colAddedOn.FillWeight = 120F;
			this.colAddedOn.HeaderText = "Added";
			this.colAddedOn.Name = "colAddedOn";
			this.colAddedOn.ReadOnly = true;
			this.colAddedOn.Width = 120;
			// 
			// colAddedBy
			// 
			this.colAddedBy.FillWeight = 120F;
			this.colAddedBy.HeaderText = "by";
			this.colAddedBy.Name = "colAddedBy";
			this.colAddedBy.ReadOnly = true;
			this.colAddedBy.Width = 120;
			// 
			// lblInfo
			// 
			this.lblInfo.Dock = DockStyle.Top;
			this.lblInfo.Location = new Point(3, 18);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(806, 38);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "Below is the list of the currently ignored objects. In order to restore some objects, select them, right click and select 'Remove from the list' from the context menu.";
			// 
			// IgnoredObjectsDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(7F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(812, 358);
			this.Controls.Add(this.gboxObjects);
			this.Controls.Add(this.pnlButtons);
			this.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.Fixed3D;
			this.Margin = new Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "IgnoredObjectsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Ignored Objects";
			this.menuObjects.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.gboxObjects.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.gridObjects).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}

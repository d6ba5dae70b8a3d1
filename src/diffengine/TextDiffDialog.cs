/*
 * Shows an older and a newer text side by side as two row-aligned lists built from an ordered list
 * of diff spans. On load each span adds the same number of rows to both lists, and the side with
 * no line gets an empty gray row, so a row index means the same position in both lists. The next
 * and previous buttons add up span lengths to turn spans into row indexes, then select the first
 * row of the changed span after or before the selection. Owner-draw events keep both lists
 * scrolled to the same top row, and resizing splits the client width between them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using melremex.navrepo.database.navobjects;
using melremex.navrepo.database.objects;
using melremex.navrepo.tools;



namespace melremex.navrepo.diffengine
{
    /// <summary>
    /// Shows the line differences between two versions of an object side by side.
    /// </summary>
    public class TextDiffDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListView lvDestination;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ListView lvSource;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnPrevDiff;
        private System.Windows.Forms.Button btnNextDiff;
        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.Label lblSource;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Older and newer line lists, read by zero-based position through GetByIndex and cast to
        /// TextLine; span SourceIndex values index source and DestIndex values index destination.
        /// </summary>
        private DiffListText source;
        private DiffListText destination;
        /// <summary>
        /// DiffResultSpan entries in display order; both the load loop and the navigation handlers
        /// walk them in this order.
        /// </summary>
        private ArrayList diffLines;
        /// <summary>
        /// Optional; when not null its ToString text is appended to the window title on load.
        /// </summary>
        private ObjectData obj=null;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextDiffDialog));
			this.lvDestination = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.lvSource = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.lblDestination = new System.Windows.Forms.Label();
			this.lblSource = new System.Windows.Forms.Label();
			this.btnPrevDiff = new System.Windows.Forms.Button();
			this.btnNextDiff = new System.Windows.Forms.Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvDestination
			// 
			this.lvDestination.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeader3,
																							 this.columnHeader4});
			this.lvDestination.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lvDestination.FullRowSelect = true;
			this.lvDestination.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvDestination.HideSelection = false;
			this.lvDestination.Location = new System.Drawing.Point(501, 102);
			this.lvDestination.MultiSelect = false;
			this.lvDestination.Name = "lvDestination";
			this.lvDestination.Size = new System.Drawing.Size(253, 213);
			this.lvDestination.TabIndex = 4;
			this.lvDestination.UseCompatibleStateImageBehavior = false;
			this.lvDestination.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Line";
			this.columnHeader3.Width = 50;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Text";
			this.columnHeader4.Width = 198;
			// 
			// lvSource
			// 
			this.lvSource.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1,
																						this.columnHeader2});
			this.lvSource.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lvSource.FullRowSelect = true;
			this.lvSource.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvSource.HideSelection = false;
			this.lvSource.Location = new System.Drawing.Point(171, 102);
			this.lvSource.MultiSelect = false;
			this.lvSource.Name = "lvSource";
			this.lvSource.Size = new System.Drawing.Size(253, 213);
			this.lvSource.TabIndex = 3;
			this.lvSource.UseCompatibleStateImageBehavior = false;
			this.lvSource.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Line";
			this.columnHeader1.Width = 50;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Text";
			this.columnHeader2.Width = 147;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.lblDestination);
			this.pnlButtons.Controls.Add(this.lblSource);
			this.pnlButtons.Controls.Add(this.btnPrevDiff);
			this.pnlButtons.Controls.Add(this.btnNextDiff);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlButtons.Location = new System.Drawing.Point(0, 0);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(914, 36);
			this.pnlButtons.TabIndex = 5;
			// 
			// lblDestination
			// 
			this.lblDestination.AutoSize = true;
			this.lblDestination.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDestination.Location = new System.Drawing.Point(410, 10);
			this.lblDestination.Name = "lblDestination";
			this.lblDestination.Size = new System.Drawing.Size(98, 16);
			this.lblDestination.TabIndex = 3;
			this.lblDestination.Text = "Newer Object:";
			// 
			// lblSource
			// 
			this.lblSource.AutoSize = true;
			this.lblSource.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSource.Location = new System.Drawing.Point(168, 10);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(92, 16);
			this.lblSource.TabIndex = 2;
			this.lblSource.Text = "Older Object:";
			// 
			// btnPrevDiff
			// 
			this.btnPrevDiff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrevDiff.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnPrevDiff.Image = ((System.Drawing.Image)(resources.GetObject("btnPrevDiff.Image")));
			this.btnPrevDiff.Location = new System.Drawing.Point(844, 3);
			this.btnPrevDiff.Name = "btnPrevDiff";
			this.btnPrevDiff.Size = new System.Drawing.Size(67, 30);
			this.btnPrevDiff.TabIndex = 1;
			this.btnPrevDiff.UseVisualStyleBackColor = true;
			this.btnPrevDiff.Click += new System.EventHandler(this.btnPrevDiff_Click);
			// 
			// btnNextDiff
			// 
			this.btnNextDiff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNextDiff.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnNextDiff.Image = ((System.Drawing.Image)(resources.GetObject("btnNextDiff.Image")));
			this.btnNextDiff.Location = new System.Drawing.Point(771, 3);
			this.btnNextDiff.Name = "btnNextDiff";
			this.btnNextDiff.Size = new System.Drawing.Size(67, 30);
			this.btnNextDiff.TabIndex = 0;
			this.btnNextDiff.UseVisualStyleBackColor = true;
			this.btnNextDiff.Click += new System.EventHandler(this.btnNextDiff_Click);
			// 
			// TextDiffDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(914, 446);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.lvDestination);
			this.Controls.Add(this.lvSource);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "TextDiffDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Object Changes";
			this.pnlButtons.ResumeLayout(false);
			this.pnlButtons.PerformLayout();
			this.ResumeLayout(false);
		}
        #endregion


        internal TextDiffDialog(DiffListText source, DiffListText destination, ArrayList diffLines
			,ObjectData obj)
        {
			// The arguments are stored before InitializeComponent, and the handlers are attached
			// after it because the list views it creates must exist first; no rows are added until
			// the Load event.
			this.source = source;
			this.destination = destination;
			this.diffLines = diffLines;
			this.obj = obj;
			InitializeComponent();
			this.Icon = ResUtils.GetApplicationIcon();
			this.Load += new EventHandler(TextDiffDialog_Load);
			this.Resize += new EventHandler(TextDiffDialog_Resize);
			this.lvSource.Resize += new EventHandler(this.lvSource_Resize);
			this.lvDestination.Resize += new EventHandler(this.lvDestination_Resize);
			this.lvSource.SelectedIndexChanged += new EventHandler(this.lvSource_SelectedIndexChanged);
			this.lvDestination.SelectedIndexChanged += new EventHandler(this.lvDestination_SelectedIndexChanged);
			// Owner drawing makes the lists raise DrawItem and DrawSubItem, whose handlers draw
			// the default look and keep the two lists scrolled together.
			this.lvSource.OwnerDraw = true;
			this.lvDestination.OwnerDraw = true;
			this.lvSource.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvSource_DrawItem);
			this.lvDestination.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvDestination_DrawItem);
			this.lvSource.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lv_DrawSubItem);
			this.lvDestination.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lv_DrawSubItem);
		}

		private void TextDiffDialog_Load(object sender, EventArgs e)
		{
			try
			{
				if(obj!=null)
				{
					this.Text += ": " + obj.ToString();
				}
				// Lays the lists out for the current size before rows are added.
				TextDiffDialog_Resize(sender, e);
				ListViewItem lviSource, lviDestination;

				// Every handled status adds exactly dr.Length rows to each list, so row i on the
				// left lines up with row i on the right. Line numbers are one-based and padded to
				// five digits: SourceIndex 0 with i 2 shows 00003.
				foreach(DiffResultSpan dr in diffLines)
				{
					switch(dr.Status)
					{
						// Lines only in the older text: red on the left, an empty gray row with no
						// number on the right.
						case DiffResultSpanStatus.DeleteSource:
							for(int i=0;i<dr.Length;i++)
							{
								lviSource = new ListViewItem((dr.SourceIndex+i+1).ToString("00000"));
								lviDestination = new ListViewItem(string.Empty);
								lviSource.BackColor = Color.Red;
								lviSource.SubItems.Add(((TextLine)source.GetByIndex(dr.SourceIndex+i)).Line);
								lviDestination.BackColor = Color.LightGray;
								lviDestination.SubItems.Add("");
								lvSource.Items.Add(lviSource);
								lvDestination.Items.Add(lviDestination);
							}
							break;
						// Unchanged lines are white with their own number on each side; the two
						// numbers differ once earlier spans added or removed lines.
						case DiffResultSpanStatus.NoChange:
							for(int i=0;i<dr.Length;i++)
							{
								lviSource = new ListViewItem((dr.SourceIndex+i+1).ToString("00000"));
								lviDestination = new ListViewItem((dr.DestIndex+i+1).ToString("00000"));
								lviSource.BackColor = Color.White;
								lviSource.SubItems.Add(((TextLine)source.GetByIndex(dr.SourceIndex+i)).Line);
								lviDestination.BackColor = Color.White;
								lviDestination.SubItems.Add(((TextLine)destination.GetByIndex(dr.DestIndex+i)).Line);
								lvSource.Items.Add(lviSource);
								lvDestination.Items.Add(lviDestination);
							}
							break;
						// Mirror of the delete case: gray padding on the left, the new line in
						// light green on the right.
						case DiffResultSpanStatus.AddDestination:
							for(int i=0;i<dr.Length;i++)
							{
								lviSource = new ListViewItem(string.Empty);
								lviDestination = new ListViewItem((dr.DestIndex+i+1).ToString("00000"));
								lviSource.BackColor = Color.LightGray;
								lviSource.SubItems.Add("");
								lviDestination.BackColor = Color.LightGreen;
								lviDestination.SubItems.Add(((TextLine)destination.GetByIndex(dr.DestIndex+i)).Line);
								lvSource.Items.Add(lviSource);
								lvDestination.Items.Add(lviDestination);
							}
							break;
						// Replaced lines pair older line SourceIndex+i with newer line
						// DestIndex+i, red on the left and light green on the right.
						case DiffResultSpanStatus.Replace:
							for(int i=0;i<dr.Length;i++)
							{
								lviSource = new ListViewItem((dr.SourceIndex+i+1).ToString("00000"));
								lviDestination = new ListViewItem((dr.DestIndex+i+1).ToString("00000"));
								lviSource.BackColor = Color.Red;
								lviSource.SubItems.Add(((TextLine)source.GetByIndex(dr.SourceIndex+i)).Line);
								lviDestination.BackColor = Color.LightGreen;
								lviDestination.SubItems.Add(((TextLine)destination.GetByIndex(dr.DestIndex+i)).Line);
								lvSource.Items.Add(lviSource);
								lvDestination.Items.Add(lviDestination);
							}
							break;
					}
				}
				// Nothing is selected yet, so this selects the first row of the first changed
				// span.
				btnNextDiff_Click(sender, e);
			} 
			catch(Exception ex)
			{
				// Any exception while adding rows goes to Globals.ShowError; rows added before it
				// remain.
				Globals.ShowError(ex);
			}
		}

        private void TextDiffDialog_Resize(object sender, EventArgs e)
        {
			int iDivided;
			// The older list gets the left half and the newer list the rest: a client width of 914
			// gives x 0 and width 457 on the left, x 458 and width 456 on the right. Both fill the
			// height under the button panel.
			iDivided = this.ClientRectangle.Width / 2;
			this.lvSource.Location = new Point(0, pnlButtons.Height);
			this.lvSource.Width = iDivided;
			this.lvSource.Height = this.ClientRectangle.Height - pnlButtons.Height;
			// Labels are centred vertically in the panel; a 36-pixel panel and a 16-pixel label
			// give y 10.
			this.lblSource.Location = new Point(0, (this.pnlButtons.Height - this.lblSource.Height) / 2);
					
			this.lvDestination.Location = new Point(iDivided + 1, pnlButtons.Height);
			this.lvDestination.Width = this.ClientRectangle.Width - (iDivided + 1);
			this.lvDestination.Height = this.ClientRectangle.Height - pnlButtons.Height;
			this.lblDestination.Location = new Point(iDivided + 1, (this.pnlButtons.Height - this.lblDestination.Height) / 2);
		}

		private void lvSource_Resize(object sender, EventArgs e)
		{
			// A width of -2 makes the ListView stretch the text column to fill the remaining
			// width; a list 100 pixels wide or narrower keeps the designer width.
			if(lvSource.Width > 100)
				lvSource.Columns[1].Width = -2;
		}

		private void lvDestination_Resize(object sender, EventArgs e)
		{
			if(lvDestination.Width > 100)
				lvDestination.Columns[1].Width = -2;
		}

		private void lvSource_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void lvDestination_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void lvSource_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			// Lets the system draw the row, then matches the other list's top row. Matching by
			// index holds because both lists always receive rows in pairs.
			e.DrawDefault = true;
			// Syncs top visible item of left and right listviews.
			if(lvSource.TopItem.Index != lvDestination.TopItem.Index)
				lvDestination.TopItem = lvDestination.Items[lvSource.TopItem.Index];
		}

		private void lvDestination_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			// Same sync in the other direction, so scrolling either list moves the other.
			e.DrawDefault = true;
			// Syncs top visible item of left and right listviews.
			if(lvSource.TopItem.Index != lvDestination.TopItem.Index)
				lvSource.TopItem = lvSource.Items[lvDestination.TopItem.Index];
		}

		// In Details view an owner-drawn list draws the line number and text columns only here.
		private void lv_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
		{
			e.DrawDefault = true;
		}


		private void btnNextDiff_Click(object sender, EventArgs e)
		{
			if(diffLines == null || diffLines.Count == 0)
				return;

			try
			{
				// Without a selection the search starts armed, so the first changed span is taken;
				// with one, it arms only after reaching the span that holds the selected row.
				int CurrentIndex = lvSource.SelectedIndices.Count > 0 ? lvSource.SelectedIndices[0] : 0;
				bool InCurrentDiffBlock = (lvSource.SelectedIndices.Count == 0);
				// Each span fills Length rows of both lists, so a span's first row is the sum of
				// the lengths before it.
				int iRow = 0;

				// Loop thru the diffLines array from the beginning:
				for(int i=0;i<diffLines.Count;i++)
				{
					// Example: spans NoChange 3, Replace 2, NoChange 4, AddDestination 1 start at
					// rows 0, 3, 5 and 9. With no selection row 3 is selected; with row 3 or 4
					// selected row 9 is selected; with row 9 selected the selection stays.
					DiffResultSpan dr = (DiffResultSpan)diffLines[i];

					// If we're not currently in a diff block, find the nearest location of the current cursor position
					if(InCurrentDiffBlock && dr.Status != DiffResultSpanStatus.NoChange)
					{
						CurrentIndex = iRow;
						// A start row outside the list is passed over and the search goes on.
						if(CurrentIndex >= 0 && CurrentIndex < lvSource.Items.Count)
						{
							ListViewItem lvi = lvSource.Items[CurrentIndex];
							lvi.Selected = true;
							lvi.EnsureVisible();
							lvSource.Focus();
							break;
						}
					}
					// Test if the selected index is equal to our currently selected index:
					int curDiffIndex, endDiffIndex;
					curDiffIndex = iRow;
					endDiffIndex = curDiffIndex + dr.Length - 1;
					// Arming happens after the select test, so the span holding the selection is
					// never chosen itself, only a later one.
					if(!InCurrentDiffBlock && curDiffIndex <= CurrentIndex && endDiffIndex >= CurrentIndex)
						InCurrentDiffBlock = true;
					iRow += dr.Length;
				}
				// When no later changed span exists the selection stays put and only focus returns
				// to the older list.
				if(!lvSource.Focused)
					lvSource.Focus();
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void btnPrevDiff_Click(object sender, EventArgs e)
		{
			if(diffLines == null || diffLines.Count == 0)
				return;

			try
			{
				int CurrentIndex = lvSource.SelectedIndices.Count > 0 ? lvSource.SelectedIndices[0] : 0;
				// Without a selection the last changed span is taken; with one, the nearest
				// changed span before the one holding it is chosen. In the example above, row 9
				// selected gives row 3.
				bool InCurrentDiffBlock = (lvSource.SelectedIndices.Count == 0);
				// Starts past the last row and subtracts each span's length before use, so iRow is
				// the span's first row while walking from the end.
				int iRow = lvSource.Items.Count;

				// Loop thru the diffLines array from the end:
				for(int i=diffLines.Count-1;i>=0;i--)
				{
					DiffResultSpan dr = (DiffResultSpan)diffLines[i];
					iRow -= dr.Length;

					// If we're not currently in a diff block, find the nearest location of the current cursor position
					if(InCurrentDiffBlock && dr.Status != DiffResultSpanStatus.NoChange)
					{
						CurrentIndex = iRow;
						if(CurrentIndex >= 0 && CurrentIndex < lvSource.Items.Count)
						{
							ListViewItem lvi = lvSource.Items[CurrentIndex];
							lvi.Selected = true;
							lvi.EnsureVisible();
							lvSource.Focus();
							break;
						}
					}
					// Test if the selected index is equal to our currently selected index:
					int curDiffIndex, endDiffIndex;
					curDiffIndex = iRow;
					endDiffIndex = curDiffIndex + dr.Length - 1;
					if(!InCurrentDiffBlock && curDiffIndex <= CurrentIndex && endDiffIndex >= CurrentIndex)
						InCurrentDiffBlock = true;
				}
				if(!lvSource.Focused)
					lvSource.Focus();
			} 
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
    }
}

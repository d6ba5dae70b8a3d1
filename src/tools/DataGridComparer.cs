using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace melremex.navrepo.tools
{
	/// <summary>
	/// Sorts the rows of a grid by up to MaxSortColumns columns, each ascending or descending.
	/// </summary>
	internal class DataGridComparer : IComparer
	{
		private DataGridView grid;
		private int iMaxSortColumns = 1;
		private List<int> alColumns = new List<int>();
		private List<bool> alDescending = new List<bool>();

		internal DataGridComparer(DataGridView grid)
		{
			this.grid = grid;
		}

		internal int MaxSortColumns
		{
			get { return iMaxSortColumns; }
			set { iMaxSortColumns = value; }
		}

		/// <summary>
		/// A plain click sorts by that column alone, turning the direction round when it already
		/// came first. With Shift or Ctrl the column is added after the others (up to
		/// MaxSortColumns), or turned round when it is already one of them.
		/// </summary>
		internal void SetSortColumn(int iColumnIndex, Keys modifierKeys)
		{
			int iPos = alColumns.IndexOf(iColumnIndex);
			if ((modifierKeys & (Keys.Shift | Keys.Control)) != 0)
			{
				if (iPos >= 0)
					alDescending[iPos] = !alDescending[iPos];
				else if (alColumns.Count < iMaxSortColumns)
				{
					alColumns.Add(iColumnIndex);
					alDescending.Add(false);
				}
			}
			else
			{
				bool bDescending = (iPos == 0) && !alDescending[0];
				alColumns.Clear();
				alDescending.Clear();
				alColumns.Add(iColumnIndex);
				alDescending.Add(bDescending);
			}
			ShowSortGlyphs();
		}

		/// <summary>
		/// Sorts by the columns in the given order, all ascending.
		/// </summary>
		internal void SetSortedColumns(DataGridViewColumn[] columns)
		{
			alColumns.Clear();
			alDescending.Clear();
			foreach (DataGridViewColumn col in columns)
			{
				alColumns.Add(col.Index);
				alDescending.Add(false);
			}
			ShowSortGlyphs();
		}

		private void ShowSortGlyphs()
		{
			foreach (DataGridViewColumn col in grid.Columns)
			{
				int iPos = alColumns.IndexOf(col.Index);
				col.HeaderCell.SortGlyphDirection = (iPos < 0) ? SortOrder.None :
					(alDescending[iPos] ? SortOrder.Descending : SortOrder.Ascending);
			}
		}

		/// <summary>
		/// Compares two DataGridViewRows column by column. Empty cells come first, values of one
		/// type (numbers, dates) compare as such, and anything else as text, ignoring case. Equal
		/// rows keep their order.
		/// </summary>
		public int Compare(object x, object y)
		{
			DataGridViewRow rowX = (DataGridViewRow)x;
			DataGridViewRow rowY = (DataGridViewRow)y;
			for (int i = 0; i < alColumns.Count; i++)
			{
				int iResult = CompareValues(rowX.Cells[alColumns[i]].Value, rowY.Cells[alColumns[i]].Value);
				if (iResult != 0)
					return alDescending[i] ? -iResult : iResult;
			}
			return rowX.Index.CompareTo(rowY.Index);
		}

		private static int CompareValues(object a, object b)
		{
			bool bEmptyA = (a == null || a is DBNull);
			bool bEmptyB = (b == null || b is DBNull);
			if (bEmptyA || bEmptyB)
				return bEmptyB.CompareTo(bEmptyA);
			if (a.GetType() == b.GetType() && !(a is string) && a is IComparable)
				return ((IComparable)a).CompareTo(b);
			return String.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
		}
	}
}

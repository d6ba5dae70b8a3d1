using System;
using System.Collections;
using System.Windows.Forms;

namespace melremex.navrepo.tools
{
	internal class DataGridComparer : IComparer
	{
		private DataGridView grid;
		private int iMaxSortColumns = 1;

		internal DataGridComparer(DataGridView grid)
		{
			this.grid = grid;
		}

		internal int MaxSortColumns
		{
			get { return iMaxSortColumns; }
			set { iMaxSortColumns = value; }
		}

		internal void SetSortColumn(int iColumnIndex, Keys modifierKeys)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal void SetSortedColumns(DataGridViewColumn[] columns)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		public int Compare(object x, object y)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}
	}
}

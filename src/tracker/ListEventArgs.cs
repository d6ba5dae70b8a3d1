using System;
using System.Collections;

namespace melremex.navrepo.tracker
{
	/// <summary>
	/// A list of values handed from the tracker thread to the form.
	/// </summary>
	internal class ListEventArgs : EventArgs
	{
		private ArrayList alData;

		internal ListEventArgs(ArrayList alData)
		{
			this.alData = alData;
		}

		internal int DataCount
		{
			get { return alData != null ? alData.Count : 0; }
		}

		internal ArrayList DataList
		{
			get { return alData; }
		}
	}
}

using System;

namespace melremex.navrepo.diffengine
{
	/// <summary>
	/// A run of lines of one kind in the diff report; the index of the side that has no lines is -1.
	/// </summary>
	internal class DiffResultSpan
	{
		private DiffResultSpanStatus status;
		private int iSourceIndex;
		private int iDestIndex;
		private int iLength;

		internal DiffResultSpan(DiffResultSpanStatus status, int iSourceIndex, int iDestIndex, int iLength)
		{
			this.status = status;
			this.iSourceIndex = iSourceIndex;
			this.iDestIndex = iDestIndex;
			this.iLength = iLength;
		}

		internal DiffResultSpanStatus Status
		{
			get { return status; }
		}

		internal int SourceIndex
		{
			get { return iSourceIndex; }
		}

		internal int DestIndex
		{
			get { return iDestIndex; }
		}

		internal int Length
		{
			get { return iLength; }
		}
	}
}

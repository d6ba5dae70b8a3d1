using System;

namespace melremex.navrepo.diffengine
{
	/// <summary>
	/// One line of a text file; lines compare by their text, the hash settles most unequal pairs quickly.
	/// </summary>
	internal class TextLine : IComparable
	{
		private string sLine;
		private int iHash;

		internal TextLine(string sLine)
		{
			this.sLine = sLine;
			this.iHash = sLine.GetHashCode();
		}

		internal string Line
		{
			get { return sLine; }
		}

		public int CompareTo(object obj)
		{
			TextLine tlOther = (TextLine)obj;
			if(iHash != tlOther.iHash)
				return iHash.CompareTo(tlOther.iHash);
			return string.CompareOrdinal(sLine, tlOther.sLine);
		}
	}
}

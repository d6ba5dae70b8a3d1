using System;

namespace melremex.navrepo.diffengine
{
	internal class TextLine : IComparable
	{
		internal string Line
		{
			get { throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff"); }
		}

		public int CompareTo(object obj)
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}
	}
}

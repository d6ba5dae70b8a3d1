using System;

namespace melremex.navrepo.diffengine
{
	internal class DiffResultSpan
	{
		internal DiffResultSpanStatus Status
		{
			get { throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff"); }
		}

		internal int SourceIndex
		{
			get { throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff"); }
		}

		internal int DestIndex
		{
			get { throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff"); }
		}

		internal int Length
		{
			get { throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff"); }
		}
	}
}

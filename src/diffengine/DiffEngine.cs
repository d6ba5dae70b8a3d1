using System;
using System.Collections;

namespace melremex.navrepo.diffengine
{
	internal class DiffEngine
	{
		internal double ProcessDiff(IDiffList source, IDiffList dest, DiffEngineLevel level)
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}

		internal ArrayList DiffReport()
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}
	}
}

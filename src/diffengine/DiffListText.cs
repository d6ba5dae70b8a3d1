using System;

namespace melremex.navrepo.diffengine
{
	internal class DiffListText : IDiffList
	{
		internal DiffListText(string fileName)
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}

		public int Count()
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}

		public IComparable GetByIndex(int index)
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}
	}
}

using System;
using System.IO;
using System.Text;

namespace melremex.navrepo.diffengine
{
	/// <summary>
	/// Presents a text file to the diff engine line by line. A missing file throws.
	/// </summary>
	internal class DiffListText : IDiffList
	{
		private TextLine[] atlLines;

		internal DiffListText(string fileName)
		{
			string[] asLines = File.ReadAllLines(fileName, Encoding.UTF8);
			atlLines = new TextLine[asLines.Length];
			for(int i=0;i<asLines.Length;i++)
				atlLines[i] = new TextLine(asLines[i]);
		}

		public int Count()
		{
			return atlLines.Length;
		}

		public IComparable GetByIndex(int index)
		{
			return atlLines[index];
		}
	}
}

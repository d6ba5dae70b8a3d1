using System;
using System.IO;

namespace melremex.navrepo.diffengine
{
	/// <summary>
	/// Use this for making a diff of a binary file
	/// </summary>
	internal class DiffListBinary : IDiffList 
	{
		private byte[] _byteList;

		public DiffListBinary(string fileName)
		{			
			FileStream fr = null;
			BinaryReader br = null;

			try
			{
				//Get the bytes of the file
				if ( fileName==null || fileName.Length==0 || File.Exists(fileName)==false )
				{
					// A null, empty or missing file name yields a zero-length list, so Count
					// returns 0.
					_byteList = new byte[0];	//empty
					return;
				}

				fr = new FileStream(fileName,FileMode.Open,FileAccess.Read);
				int length = (int)fr.Length;
				br = new BinaryReader(fr);
				_byteList = br.ReadBytes(length);
			}
			catch ( Exception exc )
			{
				throw exc;
			}
			finally
			{
				if ( br!=null )
					br.Close();

				if ( fr!=null )
					fr.Close();
			}
		}//ctor

		#region IDiffList Members

		public int Count() 
		{
			return _byteList.Length;
		}

		public IComparable GetByIndex(int index) 
		{
			// Each byte is returned boxed as IComparable; index must be below Count.
			return _byteList[index];
		}

		#endregion
	}
}

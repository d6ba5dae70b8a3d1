/*
 * Holds one row of object data as plain settable properties, with no checks and nothing derived.
 * The IDatabaseProvider contract returns it from GetObjectsList, CheckObjectData and
 * LoadObjectData and takes it in SaveObject, so it carries an object between a database and the
 * rest of the program.
 */
using System;

namespace melremex.navrepo.database
{
	/// <summary>
	/// One row of the NAV Object table, with its BLOB and, when exported, its text.
	/// </summary>
	public class ObjDefData
	{
		/// <summary>
		/// ObjType's explicit values are the table's Type numbers, the same numbers the int iType
		/// parameters of IDatabaseProvider take.
		/// </summary>
		private ObjType objType;
		private string sCompanyName;
		private int iObjID;
		private string sObjName;
		private string sVersionList;
		private DateTime dtLastModified;
		private bool bIsModified;
		private bool bIsCompiled;
		private int iDbmTableNo;
		/// <summary>
		/// BlobHash and BlobSize are stored apart from these bytes, and no setter links them, so
		/// whoever sets BlobData sets those two as well.
		/// </summary>
		private byte[] btBlobData;
		private string sBlobHash;
		private int iBlobSize;
		/// <summary>
		/// Stays null unless set; nothing in this class fills it from BlobData.
		/// </summary>
		private string sTextData;

		public ObjType ObjType
		{
			get { return objType; }
			set { objType = value; }
		}

		public string CompanyName
		{
			get { return sCompanyName; }
			set { sCompanyName = value; }
		}

		public int ObjID
		{
			get { return iObjID; }
			set { iObjID = value; }
		}

		public string ObjName
		{
			get { return sObjName; }
			set { sObjName = value; }
		}

		public string VersionList
		{
			get { return sVersionList; }
			set { sVersionList = value; }
		}

		public DateTime LastModified
		{
			get { return dtLastModified; }
			set { dtLastModified = value; }
		}

		public bool IsModified
		{
			get { return bIsModified; }
			set { bIsModified = value; }
		}

		public bool IsCompiled
		{
			get { return bIsCompiled; }
			set { bIsCompiled = value; }
		}

		public int DbmTableNo
		{
			get { return iDbmTableNo; }
			set { iDbmTableNo = value; }
		}

		public byte[] BlobData
		{
			get { return btBlobData; }
			set { btBlobData = value; }
		}

		public string BlobHash
		{
			get { return sBlobHash; }
			set { sBlobHash = value; }
		}

		public int BlobSize
		{
			get { return iBlobSize; }
			set { iBlobSize = value; }
		}

		public string TextData
		{
			get { return sTextData; }
			set { sTextData = value; }
		}
	}
}

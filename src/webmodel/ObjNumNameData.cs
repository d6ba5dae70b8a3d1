using System;

namespace melremex.navrepo.webmodel
{
	/// <summary>
	/// Type, company, ID and name of one object of the database, for the web model.
	/// </summary>
	internal class ObjNumNameData
	{
		internal int ObjType;
		internal string Company;
		internal int ObjID;
		internal string ObjName;
		internal bool Exported;
	}
}

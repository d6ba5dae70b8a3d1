using System;

namespace melremex.navrepo.licmgr
{
	/// <summary>
	/// A sales channel: its ID and its name.
	/// </summary>
	internal class VendorData
	{
		internal int veID;
		internal string veName;

		internal VendorData(int id, string name)
		{
			veID = id;
			veName = name;
		}
	}
}

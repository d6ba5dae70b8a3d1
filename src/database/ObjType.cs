using System;

namespace melremex.navrepo.database
{
	/// <summary>
	/// Object types, as the Type option of the NAV Object table numbers them.
	/// </summary>
	public enum ObjType
	{
		TableData = 0,
		Table = 1,
		Form = 2,
		Report = 3,
		Dataport = 4,
		Codeunit = 5,
		XMLport = 6,
		MenuSuite = 7,
		Page = 8
	}
}

/*
 * Maps numeric vendor IDs to localized display names, using a fixed list of five entries.
 */
#region Using Directives

using System.Collections.Generic;

using melremex.navrepo.database.providers;
using melremex.navrepo.logic;
using melremex.navrepo.main;
using melremex.navrepo.tools;

#endregion

namespace melremex.navrepo.licmgr
{
	class VendorUtils
	{
		/// <summary>
		/// The list and its resource strings are built anew on every call.
		/// </summary>
		internal static List<VendorData> GetVendorsList() 
		{
			return new List<VendorData>(
				new VendorData[] 
				{
					new VendorData(5, LangUtils.GetResString("lmVendorContract")),
					new VendorData(6, LangUtils.GetResString("lmVendorBankTransfer")),
					new VendorData(7, LangUtils.GetResString("lmVendorTrial")),
					new VendorData(8, LangUtils.GetResString("lmVendorShareIt")),
					new VendorData(99, LangUtils.GetResString("lmVendorOther"))
				}
			);
		}

		internal static string GetVendorName(int iVeID) 
		{
			List<VendorData> alVends = GetVendorsList();
			foreach (VendorData vend in alVends) 
			{
				if (vend.veID == iVeID) 
				{
					return vend.veName;
				}
			}
			// Any ID other than 5, 6, 7, 8 or 99 falls back to the unknown-vendor text.
			return LangUtils.GetResString("lmVendorUnknown");
		}
	}
}

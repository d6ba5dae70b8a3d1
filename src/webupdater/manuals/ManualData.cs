using System;

namespace melremex.navrepo.webupdater.manuals
{
	/// <summary>
	/// One manual of the manuals list.
	/// </summary>
	internal class ManualData
	{
		internal string Description;
		internal string Version;
		internal DateTime VersionDate;
		internal string DownloadLink;
	}
}

using System;

namespace melremex.navrepo.database.providers.navcom
{
	internal interface IObjectDesigner
	{
	}
}

using System;

namespace melremex.navrepo.database
{
	/// <summary>
	/// Action done with an object at the commit. DO_NOTHING is 0, the "no action" value.
	/// </summary>
	internal enum ObjAction
	{
		DO_NOTHING = 0,
		ADDTO_DB,
		ADDTO_FS,
		REMOVE_DB,
		REMOVE_FS,
		REMOVE_CFG,
		MODIFY_DB,
		MODIFY_FS,
		RENAME_DB,
		RENAME_FS,
		MODIFY_AND_RENAME_DB,
		MODIFY_AND_RENAME_FS,
		REVERT,
		REVERTED,
		RESOLVE_CONFLICT
	}
}

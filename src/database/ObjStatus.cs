using System;

namespace melremex.navrepo.database
{
	/// <summary>
	/// Synchronisation status of an object: repository (FS) against database (DB).
	/// </summary>
	internal enum ObjStatus
	{
		UNCHANGED = 0,
		ADDED_DB,
		ADDED_FS,
		ADDED_BOTH,
		REMOVED_DB,
		REMOVED_FS,
		REMOVED_BOTH,
		MODIFIED_DB,
		MODIFIED_FS,
		MODIFIED_BOTH,
		RENAMED_DB,
		RENAMED_FS,
		RENAMED_BOTH,
		MODIFIED_AND_RENAMED_DB,
		MODIFIED_AND_RENAMED_FS,
		MODIFIED_AND_RENAMED_BOTH
	}
}

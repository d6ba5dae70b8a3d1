using System;

namespace melremex.navrepo.database.objects
{
	/// <summary>
	/// Kind of a history batch.
	/// </summary>
	internal enum LogAction
	{
		COMMIT = 0,
		REVERT,
		RENAME,
		COPYTO,
		DELETE
	}
}

/*
 * Names four span states, NoChange to AddDestination, with values 0 to 3.
 */
using System;

namespace melremex.navrepo.diffengine
{
	internal enum DiffResultSpanStatus
	{
		NoChange,
		Replace,
		DeleteSource,
		AddDestination
	}
}

/*
 * Names the three levels DiffEngine.ProcessDiff takes as its last argument.
 */
using System;

namespace melremex.navrepo.diffengine
{
	internal enum DiffEngineLevel
	{
		FastImperfect,
		Medium,
		SlowPerfect
	}
}

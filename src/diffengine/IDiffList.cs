/*
 * A list seen as a count plus comparable items fetched by index.
 */
using System;

namespace melremex.navrepo.diffengine
{
	internal interface IDiffList
	{
		int Count();
		IComparable GetByIndex(int index);
	}
}

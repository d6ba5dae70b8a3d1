using System;
using Xunit;
using melremex.navrepo.database;

namespace melremex.navrepo.tests
{
	public class StartTests
	{
		[Fact]
		public void Smoke()
		{
			Assert.Equal(0, (int)ObjStatus.UNCHANGED);
		}
	}
}

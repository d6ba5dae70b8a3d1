/*
 * Checks resources the program needs. Every string property of Localize must have text through
 * LangUtils.GetResString, and each named image list in a form's resources must hold the expected
 * number of images.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using melremex.navrepo.database.objects;
using melremex.navrepo.main;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class ResourcesTests
	{
		[Fact]
		public void EveryLocalizeKeyHasText()
		{
			// Localize's properties are static and non-public, so these binding flags are needed;
			// each property's name is used as the resource key.
			foreach (PropertyInfo prop in typeof(Localize).GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
				if (prop.PropertyType == typeof(string))
					Assert.False(string.IsNullOrEmpty(LangUtils.GetResString(prop.Name)), prop.Name);
		}

		[Theory]
		[InlineData(typeof(MainFrame), "imgOutput.ImageStream", 13)]
		[InlineData(typeof(MainFrame), "imgFolders.ImageStream", 11)]
		[InlineData(typeof(ObjectLogDialog), "imgOutput.ImageStream", 13)]
		public void FormImageListsHoldEveryImage(System.Type form, string sName, int iCount)
		{
			ImageList imgList = new ImageList();
			imgList.ImageStream = (ImageListStreamer)new ComponentResourceManager(form).GetObject(sName);
			Assert.Equal(iCount, imgList.Images.Count);
		}
	}
}

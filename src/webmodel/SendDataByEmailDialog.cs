using System;
using System.Windows.Forms;

namespace melremex.navrepo.webmodel
{
	internal class SendDataByEmailDialog : Form
	{
		internal SendDataByEmailDialog(string sDataFile)
		{
			throw new NotImplementedException("Web model: create it through the modeler service, import a model file, send the prepared data by e-mail");
		}
	}
}

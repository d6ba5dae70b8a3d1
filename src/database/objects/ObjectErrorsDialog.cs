using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace melremex.navrepo.database.objects
{
	internal class ObjectErrorsDialog : Form
	{
		internal ObjectErrorsDialog(List<ObjectErrorData> errors)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}
	}
}

using System;
using System.Collections.Generic;

namespace melremex.navrepo.database.objects
{
	/// <summary>
	/// One history entry: what was done, when, by whom, and the objects as they were committed.
	/// </summary>
	internal class HistoryActionData
	{
		private LogAction action;
		private DateTime dtPerformed;
		private string sUserPerformed;
		private List<ObjectData> alObjects = new List<ObjectData>();
		private string sZipFile;

		internal LogAction Action
		{
			get { return action; }
			set { action = value; }
		}

		internal DateTime DatePerformed
		{
			get { return dtPerformed; }
			set { dtPerformed = value; }
		}

		internal string UserPerformed
		{
			get { return sUserPerformed; }
			set { sUserPerformed = value; }
		}

		internal List<ObjectData> Objects
		{
			get { return alObjects; }
			set { alObjects = value; }
		}

		/// <summary>
		/// File name of the action's archive in the history folder.
		/// </summary>
		internal string ZipFile
		{
			get { return sZipFile; }
			set { sZipFile = value; }
		}
	}
}

/*
 * Holds one project's connection details, giving a display label and an ordering by server, then
 * database, then company, which also decides equality.
 */
using System;
using System.Linq;
using System.Text;

namespace melremex.navrepo.projectmgr
{
	internal class ProjectData : IComparable<ProjectData>
	{
		private string sServer = null;
		private string sDatabase = null;
		private string sCompany = null;
		private string sConfigFile = null;

		public string Server { get => sServer; set => sServer = value; }

		public string Database { get => sDatabase; set => sDatabase = value; }

		public string Company { get => sCompany; set => sCompany = value; }

		public string ConfigFile { get => sConfigFile; set => sConfigFile = value; }

		/// <summary>
		/// Appends the company only when non-empty, e.g. database "Prod" with company "Main" gives
		/// "Prod - Main", but with an empty company just "Prod".
		/// </summary>
		public override String ToString()
		{
			StringBuilder oSbPath = new StringBuilder();
			oSbPath.Append(sDatabase);
			if (sCompany != null && sCompany.Length > 0)
				oSbPath.Append(" - ").Append(sCompany);

			return oSbPath.ToString();
		}

		/// <summary>
		/// Uses culture-sensitive string.Compare, where null sorts before any string; ConfigFile is
		/// ignored.
		/// </summary>
		public int CompareTo(ProjectData other)
		{
			int iResult = string.Compare(this.sServer, other.sServer);
			if (iResult == 0)
			{
				iResult = string.Compare(this.sDatabase, other.sDatabase);
				if (iResult == 0)
				{
					iResult = string.Compare(this.sCompany, other.sCompany);
				}
			}
			return iResult;
		}
		/// <summary>
		/// Entries differing only in ConfigFile count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is ProjectData))
				return false;
			var oOther = (ProjectData)obj;
			return this.CompareTo(oOther) == 0;
		}
	}
}

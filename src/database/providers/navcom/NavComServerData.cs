/*
 * Holds one server, database and company entry as a plain mutable record: seven settable
 * properties, each backed by a private field, with no validation or defaults, so each value stays
 * null or zero until a caller assigns it. ToString returns the moniker display name, so anything
 * that renders the object through ToString shows that name.
 */
namespace melremex.navrepo.database.providers.navcom
{
    internal class NavComServerData
    {
        private string sMonikerDisplayName;
        private string sServerName;
        private string sDatabaseName;
        private string sCompanyName;
        /// <summary>
        /// Kept as a raw integer; nothing in this class gives it a meaning or a range.
        /// </summary>
        private int iServerType;
        private string sCsideVersion;
        private string sAppVersion;

        public string MonikerDisplayName
        {
            get { return sMonikerDisplayName; }
            set { sMonikerDisplayName = value; }
        }

        public string ServerName
        {
            get { return sServerName; }
            set { sServerName = value; }
        }

        public string DatabaseName
        {
            get { return sDatabaseName; }
            set { sDatabaseName = value; }
        }

        public string CompanyName
        {
            get { return sCompanyName; }
            set { sCompanyName = value; }
        }

        public int ServerType
        {
            get { return iServerType; }
            set { iServerType = value; }
        }

        public string CsideVersion
        {
            get { return sCsideVersion; }
            set { sCsideVersion = value; }
        }

        public string AppVersion
        {
            get { return sAppVersion; }
            set { sAppVersion = value; }
        }

        /// <summary>
        /// Returns only the display name, which is null until MonikerDisplayName has been set.
        /// </summary>
        public override string ToString()
        {
            return sMonikerDisplayName;
        }
    }
}

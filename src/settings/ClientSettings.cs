/*
 * Keeps the application's settings in one static XML document that is read from and written to
 * settings.xml in the personal user directory. LoadSettings has to run before any getter or
 * setter, because those methods use the shared config field without checking it for null. Database
 * connection details are stored as attributes of a settings/database element, and the user and
 * password are passed through CryptoUtils. Named client settings are stored as setting elements
 * under settings/clientsettings. Reading a name that is missing writes the default into the
 * document, so reads change it too, and only SaveSettings writes it to disk.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Data.SqlTypes;
using melremex.navrepo.database;

namespace melremex.navrepo.settings
{
    using Globals = melremex.navrepo.tools.Globals;
    using CryptoUtils = melremex.navrepo.tools.CryptoUtils;

	internal class ClientSettings
	{
		/// <summary>
		/// The one document that every method shares. It is null until LoadSettings or
		/// CreateNewConfig runs, which is why SaveSettings checks for null.
		/// </summary>
		private static XmlDocument config;

		/// <summary>
		/// Builds an empty document with only a declaration and a settings root element. Both
		/// setters expect this root when they append child elements.
		/// </summary>
		private static void CreateNewConfig()
		{
			config = new XmlDocument();
			// Create the root element and declaration
			XmlDeclaration dec = config.CreateXmlDeclaration("1.0", "utf-8", null);
			// DocumentElement is still null here, so InsertBefore with a null reference node adds
			// the declaration at the end of the empty document.
			config.InsertBefore(dec, config.DocumentElement);
			XmlElement element = config.CreateElement("settings");
			config.AppendChild(element);
		}

		#region Load/Save
		/// <summary>
		/// After this method, config is never null. A missing file gives a fresh empty document,
		/// and any read or parse error is shown and also replaced by an empty document, dropping
		/// whatever was partly loaded.
		/// </summary>
		internal static void LoadSettings()
		{
			// Load the settings
			try 
			{
				string sPath = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + "settings.xml";
				if (!File.Exists(sPath))
				{
					CreateNewConfig();
					return;
				}

				config = new XmlDocument();

				using (XmlTextReader reader = new XmlTextReader(sPath))
				{
					// A null resolver stops the reader from fetching any external DTD or entity
					// that the file refers to.
					reader.XmlResolver = null;
					config.Load(reader);
				}
			}
			catch (Exception ex) 
			{
	            Globals.ShowError(ex);
				CreateNewConfig();
			}
		}

		internal static void SaveSettings()
		{
			if (config == null) return;

			try 
			{
                string sPath = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + "settings.xml";
				// Opening the writer on a path creates the file or overwrites it.
				using (XmlTextWriter writer = new XmlTextWriter(sPath, System.Text.Encoding.UTF8))
				{
					writer.Formatting = Formatting.Indented;
					config.Save(writer);
					writer.Flush();
				}
                // Add current project
                if (Globals.PrjManager != null)
                    Globals.PrjManager.AddCurrentProject();
			}
			catch (Exception ex) 
			{
	            // Errors from the write or from AddCurrentProject are shown here and not rethrown,
	            // so a caller cannot tell whether the save worked.
	            Globals.ShowError(ex);
			}
		}
		#endregion

		#region Attribute Functions
		/// <summary>
		/// The default is used only when the attribute is absent. An attribute that is present but
		/// empty returns an empty string.
		/// </summary>
		private static string GetAttribute(XmlNode node, string attrName, string defValue)
		{
			XmlAttribute attr = node.Attributes[attrName];
			string attrValue = attr != null ? attr.Value : null;
			if (attrValue != null)
				return attrValue;
			else
				return defValue;
		}

		/// <summary>
		/// Creates the attribute when it is missing. A null value is stored as an empty string, so
		/// GetAttribute later returns "" and not its default.
		/// </summary>
		private static void SetAttribute(XmlNode node, string attrName, string attrValue)
		{
			if(node.Attributes[attrName] == null)
			{
				XmlAttribute attr = node.OwnerDocument.CreateAttribute(attrName);
				node.Attributes.Append(attr);
			}
			node.Attributes[attrName].Value = attrValue!=null ? attrValue : string.Empty;
		}
		#endregion

		#region Grab Settings
        #region Database Settings

        /// <summary>
        /// Returns the database server
        /// </summary>
        internal static string GetDatabaseServer()
        {
            DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
            return dbInfo == null ? string.Empty : dbInfo.dbServer;
        }

        /// <summary>
        /// Returns the database repository
        /// </summary>
        internal static string GetDatabaseRepositoryPath()
        {
            DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
            return dbInfo == null ? string.Empty : dbInfo.navLocalObjsPath;
        }

        /// <summary>
        /// Returns the database provider
        /// </summary>
        internal static string GetDatabaseProvider()
        {
            DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
            return dbInfo == null ? string.Empty : dbInfo.dbProviderName;
        }

        /// <summary>
        /// Converts boolean attribute to true or false value
        /// </summary>
        internal static bool GetDbAttrBool(string sValue, bool bDefValue)
        {
            // Only the first character counts, and case is ignored. "True" and "T" give true,
            // while "f", "yes" and "1" give false. Null or empty gives bDefValue.
            if (sValue == null || sValue.Length == 0)
                return bDefValue;
            return sValue.ToLower()[0] == 't';
        }

        /// <summary>
		/// Gets the database from the settings
		/// </summary>
		/// <returns>DatabaseInfo</returns>
        internal static DatabaseInfo GetDatabaseInfo()
		{
            // Returns null when there is no database element, and the three getters above turn
            // that into an empty string. Only the first matching element is read.
            DatabaseInfo dbInfo = null;
            XPathNavigator nav = config.CreateNavigator();
            XPathNodeIterator iter = nav.Select("settings/database");
            if (iter.MoveNext())
            {
                dbInfo = new DatabaseInfo();
                dbInfo.dbProviderName = iter.Current.GetAttribute("providerName", "");
                // An empty or absent providerName is replaced by the factory's default provider
                // name.
                if (dbInfo.dbProviderName.Length==0)
                    dbInfo.dbProviderName = melremex.navrepo.database.providers.DatabaseProviderFactory.GetDefaultDatabaseProviderName();
                dbInfo.dbServer = iter.Current.GetAttribute("server", "");
                dbInfo.dbPort = iter.Current.GetAttribute("port", "");
                dbInfo.dbUser = iter.Current.GetAttribute("user", "");
                dbInfo.dbPass = iter.Current.GetAttribute("pass", "");
                dbInfo.dbDatabase = iter.Current.GetAttribute("database", "");
                dbInfo.dbCompanyName = iter.Current.GetAttribute("company", "");
                // decrypt the login name and and password
                dbInfo.dbUser = CryptoUtils.Decrypt(dbInfo.dbUser, Globals.GetAppUserDir());
                // The stored user and pass are encrypted. Both are decrypted with the app user
                // directory, which matches the values SetDatabaseInfo encrypts with.
                dbInfo.dbPass = CryptoUtils.Decrypt(dbInfo.dbPass, Globals.GetAppUserDir());
                // read additional attributes
                dbInfo.dbUseWinAuth = GetDbAttrBool(iter.Current.GetAttribute("dbUseWinAuth", ""), false);
                // The defaults differ by flag. dbUseTcpConn, navSyncTableObjs and navSyncObjDefs
                // are true when absent, and every other flag is false.
                dbInfo.dbUseTcpConn = GetDbAttrBool(iter.Current.GetAttribute("dbUseTcpConn", ""), true);
                dbInfo.dbUseSpecPort = GetDbAttrBool(iter.Current.GetAttribute("dbUseSpecPort", ""), false);
                dbInfo.navLocalObjsPath = iter.Current.GetAttribute("navLocalObjsPath", string.Empty);
                dbInfo.navSyncUnmodifiedObjs = GetDbAttrBool(iter.Current.GetAttribute("navSyncUnmodifiedObjs", string.Empty), false);
                dbInfo.navSyncTableDataObjs = GetDbAttrBool(iter.Current.GetAttribute("navSyncTableDataObjs", string.Empty), false);
                dbInfo.navSyncTableObjs = GetDbAttrBool(iter.Current.GetAttribute("navSyncTableObjs", string.Empty), true);
                dbInfo.navSyncObjDefs = GetDbAttrBool(iter.Current.GetAttribute("navSyncObjDefs", string.Empty), true);
            }
			return dbInfo;
		}

        /// <summary>
		/// Sets the database in the settings
		/// </summary>
		/// <param name="dbInfo">DatabaseInfo</param>
        internal static void SetDatabaseInfo(DatabaseInfo dbInfo)
		{
            // Encryption runs before the document is touched, so if it throws, the document is
            // left unchanged.
            string dbUser = CryptoUtils.Encrypt(dbInfo.dbUser, Globals.GetAppUserDir());
            string dbPass = CryptoUtils.Encrypt(dbInfo.dbPass, Globals.GetAppUserDir());
            XmlNode node = config.SelectSingleNode("settings/database");
            if (node==null)
            {
                XmlNode settings = config.SelectSingleNode("settings");
                // A loaded file whose root element is not named settings ends up here.
                if (settings == null)
                    throw (new Exception("Invalid configuration file - no root node!"));
                node = settings.AppendChild(config.CreateNode(XmlNodeType.Element, "database", ""));
            }
            SetAttribute(node, "providerName", dbInfo.dbProviderName);
            SetAttribute(node, "server", dbInfo.dbServer);
            SetAttribute(node, "port", dbInfo.dbPort);
            SetAttribute(node, "user", dbUser);
            SetAttribute(node, "pass", dbPass);
            SetAttribute(node, "database", dbInfo.dbDatabase);
            SetAttribute(node, "company", dbInfo.dbCompanyName);
            // Flags are written as "t" or "f", which GetDbAttrBool reads back by their first
            // letter.
            SetAttribute(node, "dbUseWinAuth", dbInfo.dbUseWinAuth ? "t" : "f");
            SetAttribute(node, "dbUseTcpConn", dbInfo.dbUseTcpConn ? "t" : "f");
            SetAttribute(node, "dbUseSpecPort", dbInfo.dbUseSpecPort ? "t" : "f");
            SetAttribute(node, "navLocalObjsPath", dbInfo.navLocalObjsPath);
            SetAttribute(node, "navSyncUnmodifiedObjs", dbInfo.navSyncUnmodifiedObjs ? "t" : "f");
            SetAttribute(node, "navSyncTableDataObjs", dbInfo.navSyncTableDataObjs ? "t" : "f");
            SetAttribute(node, "navSyncTableObjs", dbInfo.navSyncTableObjs ? "t" : "f");
            SetAttribute(node, "navSyncObjDefs", dbInfo.navSyncObjDefs ? "t" : "f");
        }

        #endregion
        #region Setting Value Return Functions

        /// <summary>
        /// Returns a client setting value
        /// </summary>
        internal static string GetClientSetting(string sName, string sDefValue, char chType)
        {
            // Without a clientsettings element, SetClientSetting first creates it and then stores
            // the default under this name.
            XmlNode clientSettingsNode = config.SelectSingleNode("settings/clientsettings");
            if (clientSettingsNode == null)
            {
                // Insert the default value when not available
                SetClientSetting(sName, sDefValue, chType);
                return sDefValue;
            }
            // A name that is not found falls through to the end of the method, where it is
            // appended with the default value and chType.
            XmlNodeList nodeList = clientSettingsNode.SelectNodes("setting");
            foreach (XmlNode node in nodeList)
            {
                // go through all settings incl. the new one
                string sCurrName = GetAttribute(node, "name", "");
                // Names must match exactly and case-sensitively, and settings with no name are
                // skipped. If a name appears twice, the first one wins.
                if (sCurrName.Length == 0 || !sCurrName.Equals(sName)) continue; // no wild card supported searches here
                // If no value is found then get the default value.
                // If no default value is available supply the sDefValue.
                string value = GetAttribute(node, "value", null);
                // A setting that has a name but no value attribute gets the default written into
                // it, and that default is returned.
                if (value == null)
                {
                    SetAttribute(node, "value", sDefValue);
                    value = sDefValue;
                }
                return value;
            }
            // Insert the default value when not available
            SetClientSetting(sName, sDefValue, chType);
            return sDefValue;
        }

        /// <summary>
        /// Sets a client setting value
        /// </summary>
        internal static void SetClientSetting(string sName, string sValue, char chType)
        {
            // Null is stored as empty, and the typed getters read an empty value as "use the
            // caller's default".
            if (sValue == null) sValue = string.Empty;
            XmlNode clientSettingsNode = config.SelectSingleNode("settings/clientsettings");
            if (clientSettingsNode == null)
            {
                // add the node for client settings
                XmlNode settingsNode = config.SelectSingleNode("settings");
                if (settingsNode == null)
                    throw (new Exception("Invalid configuration file - no root node!"));
                clientSettingsNode = settingsNode.AppendChild(config.CreateNode(XmlNodeType.Element, "clientsettings", ""));
            }
            XmlNodeList nodeList = clientSettingsNode.SelectNodes("setting");
            foreach (XmlNode node in nodeList)
            {
                // go through all settings incl. the new one
                string sCurrName = GetAttribute(node, "name", "");
                if (sCurrName.Length == 0 || !sCurrName.Equals(sName)) continue; // no wild card supported searches here
                // An existing setting keeps its type attribute and only its value changes, so
                // chType matters only when a name is first added.
                SetAttribute(node, "value", sValue);
                return;
            }
            // add node
            XmlNode newNode = clientSettingsNode.AppendChild(config.CreateNode(XmlNodeType.Element, "setting", ""));
            SetAttribute(newNode, "name", sName);
            // The type is stored as one lowercase letter, for example 'b' becomes "b".
            SetAttribute(newNode, "type", new string(chType, 1).ToLower());
            SetAttribute(newNode, "value", sValue);
        }

        /// <summary>
        /// Returns a client setting value
        /// </summary>
        internal static string GetClientSetting(string sName, string sDefValue)
        {
            // Plain string settings are recorded with type 't'.
            return ClientSettings.GetClientSetting(sName, sDefValue, 't');
        }

        /// <summary>
        /// Sets a client setting value
        /// </summary>
        internal static void SetClientSetting(string sName, string sValue)
        {
            ClientSettings.SetClientSetting(sName, sValue, 't');
        }

        /// <summary>
        /// Returns a boolean client setting value
        /// </summary>
        internal static bool GetClientSettingBool(string sName, bool bDefValue)
        {
            // A missing setting is stored as "t" or "f" from the default. A value read back is
            // judged by its lowercased first character, as in GetDbAttrBool.
            string sValue = ClientSettings.GetClientSetting(sName, bDefValue ? "t" : "f", 'b');
            if (sValue == null || sValue.Length == 0)
                return bDefValue;
            return sValue.ToLower()[0] == 't';
        }

        /// <summary>
        /// Sets a boolean client setting value
        /// </summary>
        internal static void SetClientSettingBool(string sName, bool bValue)
        {
            ClientSettings.SetClientSetting(sName, bValue ? "t" : "f", 'b');
        }

        /// <summary>
        /// Returns a integer client setting value
        /// </summary>
        internal static int GetClientSettingInt(string sName, int iDefValue)
        {
            string sValue = ClientSettings.GetClientSetting(sName, iDefValue.ToString(), 'i');
            if (sValue == null || sValue.Length == 0)
                return iDefValue;
            // int.Parse uses the current culture and throws on a stored value that is not a valid
            // int, such as "abc" or "99999999999". This method does not catch the error.
            return int.Parse(sValue);
        }

        /// <summary>
        /// Sets a integer client setting value
        /// </summary>
        internal static void SetClientSettingInt(string sName, int iValue)
        {
            ClientSettings.SetClientSetting(sName, iValue.ToString(), 'i');
        }
        
        /// <summary>
        /// Returns a long integer client setting value
        /// </summary>
        internal static long GetClientSettingLong(string sName, long lDefValue)
        {
            // As with the int version, a stored value outside the long range, or one that is not a
            // number, makes long.Parse throw.
            string sValue = ClientSettings.GetClientSetting(sName, lDefValue.ToString(), 'l');
            if (sValue == null || sValue.Length == 0)
                return lDefValue;
            return long.Parse(sValue);
        }

        /// <summary>
        /// Sets a long integer client setting value
        /// </summary>
        internal static void SetClientSettingLong(string sName, long lValue)
        {
            ClientSettings.SetClientSetting(sName, lValue.ToString(), 'l');
        }

        /// <summary>
        /// Returns a date client setting value
        /// </summary>
        internal static DateTime? GetClientSettingDate(string sName, DateTime? dtDefValue)
        {
            // Dates are stored as DateTime.Ticks. For example, midnight on 1 January 2000 is
            // stored as 630822816000000000. A null default is stored as an empty value.
            string sDefValue = dtDefValue.HasValue ? dtDefValue.Value.Ticks.ToString() : string.Empty;
            string sValue = ClientSettings.GetClientSetting(sName, sDefValue, 'd');
            if (sValue == null || sValue.Length == 0)
                return dtDefValue;
            long lValue = long.Parse(sValue);
            // Rebuilding from ticks gives a DateTime with an Unspecified Kind, so whether the
            // stored value was local or UTC is lost.
            return new DateTime?(new DateTime(lValue));
        }

        /// <summary>
        /// Sets a date client setting value
        /// </summary>
        internal static void SetClientSettingDate(string sName, DateTime? dtValue)
        {
            // A null date is saved as empty, so the next GetClientSettingDate returns whatever
            // default its caller passes.
            string sValue = dtValue.HasValue ? dtValue.Value.Ticks.ToString() : string.Empty;
            ClientSettings.SetClientSetting(sName, sValue, 'd');
        }
        #endregion
		#endregion 
	}
}

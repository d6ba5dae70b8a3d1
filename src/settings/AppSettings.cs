/*
 * Exposes typed static properties, each of which reads and writes one named key in ClientSettings.
 * Each getter passes the key and a fallback value to the matching ClientSettings getter for its
 * type: string, bool, int or date. The stored key strings, not the property names, are what
 * persist, and several keys differ from their property names, so renaming a key string separates a
 * property from values already saved. The FeedbackEmail and FeedbackName getters fall back to the
 * registration name and email keys when their own keys are empty.
 */
using System;

namespace melremex.navrepo.settings
{
	/// <summary>
	/// Typed access to the client settings.
	/// </summary>
	internal class AppSettings
	{
		internal static string BaseRepositoryPath
		{
			// The fallback comes from Globals.GetDefaultRepositoryDir and is computed again on
			// every read.
			get { return ClientSettings.GetClientSetting("baseRepositoryPath", tools.Globals.GetDefaultRepositoryDir()); }
			set { ClientSettings.SetClientSetting("baseRepositoryPath", value); }
		}

		internal static bool IsShowFolderObjectsOnly
		{
            // Falls back to false, while IsShowUnchangedObjects below falls back to true.
            get { return ClientSettings.GetClientSettingBool("showFolderObjectsOnly", false); }
            set { ClientSettings.SetClientSettingBool("showFolderObjectsOnly", value); }
		}

		internal static bool IsShowUnchangedObjects
		{
            get { return ClientSettings.GetClientSettingBool("showUnchangedObjects", true); }
            set { ClientSettings.SetClientSettingBool("showUnchangedObjects", value); }
		}  

		internal static string ExportRepositoryPath
		{
			get { return ClientSettings.GetClientSetting("exportRepositoryPath", string.Empty); }
			set { ClientSettings.SetClientSetting("exportRepositoryPath", value); }
		}

		internal static string ExportArchivePath
		{
			get { return ClientSettings.GetClientSetting("exportArchivePath", string.Empty); }
			set { ClientSettings.SetClientSetting("exportArchivePath", value); }
		}

		internal static string ImportRepositoryPath
		{
			get { return ClientSettings.GetClientSetting("importRepositoryPath", string.Empty); }
			set { ClientSettings.SetClientSetting("importRepositoryPath", value); }
		}

		internal static string ImportArchivePath
		{
			get { return ClientSettings.GetClientSetting("importArchivePath", string.Empty); }
			set { ClientSettings.SetClientSetting("importArchivePath", value); }
		}

		internal static int KeepHistoryDays
		{
			// Falls back to int.MaxValue when unset, unlike ShowHistoryDays, whose fallback is 15.
			get { return ClientSettings.GetClientSettingInt("keepHistoryDays", int.MaxValue); }
			set { ClientSettings.SetClientSettingInt("keepHistoryDays", value); }
		}

		internal static int ShowHistoryDays
		{
			get { return ClientSettings.GetClientSettingInt("showHistoryDays", 15); }
			set { ClientSettings.SetClientSettingInt("showHistoryDays", value); }
		}

		internal static int ProVendorID
		{
			// The key is "proVendor", not "proVendorID".
			get { return ClientSettings.GetClientSettingInt("proVendor", 7); }
			set { ClientSettings.SetClientSettingInt("proVendor", value); }
		}

		internal static string ProOrderNo
		{
			get { return ClientSettings.GetClientSetting("proOrderNo", string.Empty); }
			set { ClientSettings.SetClientSetting("proOrderNo", value); }
		}

		internal static DateTime ProOrderDate
		{
			// The date getter's result is cast to DateTime. The fallback is DateTime.Today, taken
			// at the time of reading.
			get { return (DateTime)ClientSettings.GetClientSettingDate("proOrderDate", DateTime.Today); }
			set { ClientSettings.SetClientSettingDate("proOrderDate", value); }
		}

		internal static string ProRegName
		{
			get { return ClientSettings.GetClientSetting("proRegName", string.Empty); }
			set { ClientSettings.SetClientSetting("proRegName", value); }
		}

		internal static string ProRegEmail
		{
			get { return ClientSettings.GetClientSetting("proRegEmail", string.Empty); }
			set { ClientSettings.SetClientSetting("proRegEmail", value); }
		}

		internal static int ProRegQty
		{
			get { return ClientSettings.GetClientSettingInt("proRegQty", 1); }
			set { ClientSettings.SetClientSettingInt("proRegQty", value); }
		}

		internal static int ProRegIdx
		{
			get { return ClientSettings.GetClientSettingInt("proRegIdx", 1); }
			set { ClientSettings.SetClientSettingInt("proRegIdx", value); }
		}

		internal static DateTime ProExpDate
		{
			// Falls back to DateTime.MaxValue when the key is unset.
			get { return (DateTime)ClientSettings.GetClientSettingDate("proExpDate", DateTime.MaxValue); }
			set { ClientSettings.SetClientSettingDate("proExpDate", value); }
		}

		internal static string ProRegHash
		{
			get { return ClientSettings.GetClientSetting("proRegHash", string.Empty); }
			set { ClientSettings.SetClientSetting("proRegHash", value); }
		}

		internal static string ProKeyHash
		{
			get { return ClientSettings.GetClientSetting("proKeyHash", string.Empty); }
			set { ClientSettings.SetClientSetting("proKeyHash", value); }
		}

		internal static string ProRndData
		{
			get { return ClientSettings.GetClientSetting("proRndData", string.Empty); }
			set { ClientSettings.SetClientSetting("proRndData", value); }
		}

		internal static string HttpProxyUri
		{
			// NetUtils.GetWebProxy reads this same "httpProxyUri" key directly, so both must keep
			// the same key string.
			get { return ClientSettings.GetClientSetting("httpProxyUri", string.Empty); }
			set { ClientSettings.SetClientSetting("httpProxyUri", value); }
		}

		internal static string FeedbackEmail
		{
			get
			{
				string s = ClientSettings.GetClientSetting("feedbackEmail", string.Empty);
				// A null or empty feedbackEmail falls back to the "proRegEmail" value, which is
				// the same key ProRegEmail uses.
				if ((s == null) || (s.Length == 0))
				{
					s = ClientSettings.GetClientSetting("proRegEmail", string.Empty);
				}
				return s;
			}
			// Writes only feedbackEmail. Setting it to empty makes the getter return the
			// registration email again.
			set	{ ClientSettings.SetClientSetting("feedbackEmail", value); }
		}

		internal static string FeedbackName
		{
			get
			{
				string s = ClientSettings.GetClientSetting("feedbackName", string.Empty);
				// A null or empty feedbackName falls back to the "proRegName" value.
				if ((s == null) || (s.Length == 0))
				{
					s = ClientSettings.GetClientSetting("proRegName", string.Empty);
				}
				return s;
			}
			// Writes only feedbackName. Storing an empty string brings the proRegName fallback
			// back into effect.
			set	{ ClientSettings.SetClientSetting("feedbackName", value); }
		}

        internal static string TabledefFilePath
        {
            get
            {
                return ClientSettings.GetClientSetting("tabledefFilePath", string.Empty);
            }
            set
            {
                ClientSettings.SetClientSetting("tabledefFilePath", value);
            }
        }

        internal static string HtmlExportPath
        {
            get
            {
                return ClientSettings.GetClientSetting("htmlExportPath", string.Empty);
            }
            set
            {
                ClientSettings.SetClientSetting("htmlExportPath", value);
            }
        }

        internal static string WebmodelDatabase
        {
            get
            {
                return ClientSettings.GetClientSetting("webmodelDatabase", string.Empty);
            }
            set
            {
                ClientSettings.SetClientSetting("webmodelDatabase", value);
            }
        }

        internal static bool WebmodelClearPath
        {
            get { return ClientSettings.GetClientSettingBool("webmodelClearPath", false); }
            set { ClientSettings.SetClientSettingBool("webmodelClearPath", value); }
        }

        internal static string PrepFileRndData
        {
            // The property name says RndData, but the stored key is "prepFileData".
            get { return ClientSettings.GetClientSetting("prepFileData", string.Empty); }
            set { ClientSettings.SetClientSetting("prepFileData", value); }
        }

        internal static DateTime PrepFileDateTime
        {
            // Falls back to DateTime.Now, so while the key is unset, each read returns a different
            // value.
            get { return (DateTime)ClientSettings.GetClientSettingDate("prepFileDate", DateTime.Now); }
            set { ClientSettings.SetClientSettingDate("prepFileDate", value); }
        }

        internal static DateTime LastCleanupDateTime
        {
            // Same fallback as PrepFileDateTime: the current time at each read until a value is
            // stored.
            get { return (DateTime)ClientSettings.GetClientSettingDate("lastCleanupDate", DateTime.Now); }
            set { ClientSettings.SetClientSettingDate("lastCleanupDate", value); }
        }

        internal static bool IsIncrementObjVersion
        {
            // The key is the short form "incObjVersion", and the fallback is false.
            get { return ClientSettings.GetClientSettingBool("incObjVersion", false); }
            set { ClientSettings.SetClientSettingBool("incObjVersion", value); }
        }

        internal static bool IsAllowObjCopyTo
        {
            // The three permission flags use shortened keys ("allowObjCpy", "allowObjRen",
            // "allowObjDel"), and all three fall back to false.
            get { return ClientSettings.GetClientSettingBool("allowObjCpy", false); }
            set { ClientSettings.SetClientSettingBool("allowObjCpy", value); }
        }

        internal static bool IsAllowObjRename
        {
            get { return ClientSettings.GetClientSettingBool("allowObjRen", false); }
            set { ClientSettings.SetClientSettingBool("allowObjRen", value); }
        }

        internal static bool IsAllowObjDelete
        {
            get { return ClientSettings.GetClientSettingBool("allowObjDel", false); }
            set { ClientSettings.SetClientSettingBool("allowObjDel", value); }
        }

        internal static string ImportModelFilePath
        {
            get
            {
                return ClientSettings.GetClientSetting("importModelFilePath", string.Empty);
            }
            set
            {
                ClientSettings.SetClientSetting("importModelFilePath", value);
            }
        }
    }
}

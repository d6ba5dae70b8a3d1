/*
 * Turns an XML string holding a "manuals" root with "manual" children into a list of ManualData,
 * one entry for each element in document order. Null or empty input, or a missing root, gives an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using melremex.navrepo.tools;

namespace melremex.navrepo.webupdater.manuals {
	class ManualUtils {
		internal static List<ManualData> GetManualsList(string sManualsXml) {
			List<ManualData> lstManuals = new List<ManualData>();

			if (sManualsXml == null || sManualsXml.Length == 0) {
				return lstManuals;
			}

			var reader = new StringReader(sManualsXml);
			XmlDocument docManuals = new XmlDocument();
			// With no resolver, external entities and DTDs are not fetched while loading.
			docManuals.XmlResolver = null;
			docManuals.Load(reader);

			XmlNode manualsNode = docManuals.SelectSingleNode("manuals");
			if (manualsNode == null)
				return lstManuals;

			XmlNodeList manualNodes = manualsNode.SelectNodes("manual");
			if (manualNodes == null)
				return lstManuals;

			foreach (XmlNode node in manualNodes) {
				ManualData manualData = new ManualData();
				// Missing text attributes become empty strings.
				manualData.Description = XmlUtils.GetAttribute(node, "descr", string.Empty);
				manualData.Version = XmlUtils.GetAttribute(node, "version", string.Empty);
				// versionDate is read as date text with DateTime.Parse rather than ticks; if it is
				// missing, the value is DateTime.MinValue, and if it cannot be parsed, the
				// exception ends the whole load.
				manualData.VersionDate = XmlUtils.GetAttributeDate(node, "versionDate", DateTime.MinValue);
				manualData.DownloadLink = XmlUtils.GetAttribute(node, "download", string.Empty);
				lstManuals.Add(manualData);
			}

			return lstManuals;
		}
	}
}

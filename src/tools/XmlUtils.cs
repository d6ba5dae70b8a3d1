/*
 * Reads and writes typed values as attributes of an XML node, with text as the common form. Each
 * typed setter turns its value into a string and calls the string setter. Each typed getter reads
 * through the string getter with an empty default, so a missing or empty attribute gives back the
 * caller's default. Integers are stored as their ToString text, DateTime as its tick count, and
 * bools as "t" or "f". The getter overload with the same default type parses that form back.
 */
using System;
using System.Xml;

namespace melremex.navrepo.tools {
	class XmlUtils {
		//                            S E T      A T T R I B U T E     V A L U E 
		internal static void SetAttribute(XmlNode node, String attrName, String attrValue) {
			// Attributes are created through the owner document, so the node must be an element
			// that belongs to a document; a missing attribute is appended before the assignment
			// below.
			if (node.Attributes[attrName] == null) {
				XmlAttribute attribute = node.OwnerDocument.CreateAttribute(attrName);
				node.Attributes.Append(attribute);
			}
			// A null value is stored as an empty string, which every typed getter treats as
			// missing and answers with its default.
			node.Attributes[attrName].Value = attrValue != null ? attrValue : String.Empty;
		}
		internal static void SetAttribute(XmlNode node, String attrName, int attrValue) {
			SetAttribute(node, attrName, attrValue.ToString());
		}
		internal static void SetAttribute(XmlNode node, String attrName, long attrValue) {
			SetAttribute(node, attrName, attrValue.ToString());
		}
		internal static void SetAttribute(XmlNode node, String attrName, DateTime attrValue) {
			// Stored as raw ticks, not as date text; GetAttributeDate cannot read this form, only
			// the DateTime overload of GetAttribute can.
			SetAttribute(node, attrName, attrValue.Ticks.ToString());
		}
		internal static void SetAttribute(XmlNode node, String attrName, bool attrValue) {
			SetAttribute(node, attrName, attrValue ? "t" : "f");
		}

		//                            G E T      A T T R I B U T E     V A L U E 
		internal static String GetAttribute(XmlNode node, String attrName, String sDefValue) {
			var xmlAttr = node.Attributes[attrName];
			String sValue = xmlAttr != null ? xmlAttr.Value : null;
			// Only a missing attribute gives the default here; an empty attribute comes back as an
			// empty string.
			return sValue != null ? sValue : sDefValue;
		}
		internal static int GetAttribute(XmlNode node, String attrName, int iDefValue) {
			String sValue = GetAttribute(node, attrName, string.Empty);
			if (sValue == null || sValue.Length == 0) return iDefValue;
			// Non-numeric text makes int.Parse throw a FormatException instead of returning the
			// default.
			return int.Parse(sValue);
		}
		internal static long GetAttribute(XmlNode node, String attrName, long lDefValue) {
			String sValue = GetAttribute(node, attrName, string.Empty);
			if (sValue == null || sValue.Length == 0) return lDefValue;
			return long.Parse(sValue);
		}
		internal static DateTime GetAttribute(XmlNode node, String attrName, DateTime dtDefValue) {
			String sValue = GetAttribute(node, attrName, string.Empty);
			if (sValue == null || sValue.Length == 0) return dtDefValue;
			long iTicks = long.Parse(sValue);
			// The DateTime is rebuilt from ticks alone, so its Kind is Unspecified whatever it was
			// when written.
			return new DateTime(iTicks);
		}
		internal static DateTime GetAttributeDate(XmlNode node, String attrName, DateTime dtDefValue) {
			String sValue = GetAttribute(node, attrName, string.Empty);
			if (sValue == null || sValue.Length == 0) return dtDefValue;
			// Parses date text with DateTime.Parse under the current culture, unlike the tick
			// format used by the DateTime overload.
			return DateTime.Parse(sValue);
		}
		internal static bool GetAttribute(XmlNode node, String attrName, bool bDefValue) {
			String sValue = GetAttribute(node, attrName, string.Empty);
			if (sValue == null || sValue.Length == 0) return bDefValue;
			char c0 = sValue[0];
			// Only the first character counts: "t" and "True" read as true, while "f" and "yes"
			// read as false.
			return (c0 == 't') || (c0 == 'T');
		}
	}
}

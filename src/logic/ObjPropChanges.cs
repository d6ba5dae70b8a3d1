/*
 * Reads and rewrites the header of object text held as a string: a first line "OBJECT <type> <id>
 * <name>", then "{", "OBJECT-PROPERTIES" and "{", a property block ended by a line starting with
 * "}", and then the rest of the text, copied unchanged. IncrementTextVersion raises the trailing
 * number of the Version List property and writes the text into a caller's StringBuilder.
 * RenameObject rewrites the object line and can also replace the Version List value. GetObjectName
 * parses the ID and name from the first line, and FixObjectNameAsNeeded uses it to decide whether
 * to call RenameObject. Values holding {, } or ; are written in brackets with each ']' doubled,
 * and both parsers undo that when reading.
 */
using System;
using System.IO;
using System.Text;

namespace melremex.navrepo.logic
{
    // This class handles the "object: version list" and object name changes
    // that we have to do in object text files

    class ObjPropChanges
    {
        #region Constants
        private const string PROP_VERSION_LIST = "Version List=";
        /// <summary>
        /// The trailing space keeps the OBJECT-PROPERTIES line from matching as the object header,
        /// since both are tested with StartsWith on trimmed lines.
        /// </summary>
        private const string PROP_OBJECT = "OBJECT ";
        private const string PROP_OBJECT_PROPS = "OBJECT-PROPERTIES";
        private const string PROP_LEFT_BRACE = "{";
        private const string PROP_RIGHT_BRACE = "}";
        #endregion
        private const string EXTRA_CHARS = "{};"; // NAV special interpretation characters

        /// <summary>
        /// Copies sTextData line by line into sbBuf with AppendLine, so line endings become
        /// Environment.NewLine, and returns the incremented Version List value. It returns null
        /// when the text is empty or the four header lines are not as expected. It returns an empty
        /// string when the property block has no Version List line.
        /// </summary>
        internal static string IncrementTextVersion(string sTextData, StringBuilder sbBuf)
        {
            string sNewVersion = string.Empty;

            if (sTextData == null || sTextData.Length == 0)
                return null;
            
            using (StringReader sr = new StringReader(sTextData))
            {
                string s = sr.ReadLine();
                if (s.Trim().StartsWith(ObjPropChanges.PROP_OBJECT))
                    sbBuf.AppendLine(s);
                else
                    return null;

                s = sr.ReadLine();
                if (s != null && s.Trim().StartsWith(PROP_LEFT_BRACE))
                    sbBuf.AppendLine(s);
                else
                    return null;

                s = sr.ReadLine();
                if (s != null && s.Trim().StartsWith(ObjPropChanges.PROP_OBJECT_PROPS))
                    sbBuf.AppendLine(s);
                else
                    return null;


                s = sr.ReadLine();
                // This opening brace of the property block is not appended here; the loop below
                // appends it in its first pass.
                if (s == null || !s.Trim().StartsWith(ObjPropChanges.PROP_LEFT_BRACE))
                    return null;

                // Scans the property block until a line starting with "}" is read. That closing
                // line stays in s and is written by the copy loop that follows; without one, the
                // scan runs to the end of the text.
                while (s != null)
                {
                    if (s.Trim().StartsWith(ObjPropChanges.PROP_VERSION_LIST))
                    {
                        int iInd = s.IndexOf(ObjPropChanges.PROP_VERSION_LIST);
                        sNewVersion = s.Substring(iInd + ObjPropChanges.PROP_VERSION_LIST.Length).Trim();
                        // A trailing semicolon is removed before incrementing and put back
                        // afterwards, so "Version List=X1.09;" becomes "Version List=X1.10;". Only
                        // the text after the property name is replaced, so the line's indentation
                        // is kept.
                        bool bPostfixSemi = (sNewVersion.Length > 0 && sNewVersion[sNewVersion.Length - 1] == ';');
                        if (bPostfixSemi)
                            sNewVersion = sNewVersion.Substring(0, sNewVersion.Length - 1).Trim();
                        
                        sNewVersion = ObjPropChanges.IncrementVersion(sNewVersion);

                        s = s.Substring(0, iInd + ObjPropChanges.PROP_VERSION_LIST.Length) + sNewVersion;
                        if (bPostfixSemi)
                            s += ";";
                    }
                    sbBuf.AppendLine(s);

                    // we write the end of props section
                    s = sr.ReadLine();
                    if (s != null && s.Trim().StartsWith(ObjPropChanges.PROP_RIGHT_BRACE))
                        break;
                }

                // we copy the rest of the file and make no changes
                while (s != null)
                {
                    sbBuf.AppendLine(s);
                    s = sr.ReadLine();
                }
            }            
            return sNewVersion;
        }

        /// <summary>
        /// Finds the run of digits at the end of sVersion, adds one, and pads the result with
        /// leading zeros to the run's original width; the width can grow but not shrink. "A.099"
        /// becomes "A.100" and "A.9" becomes "A.10". A value without trailing digits, including an
        /// empty one, is returned unchanged. A digit run beyond int range makes int.Parse throw.
        /// </summary>
        internal static string IncrementVersion(string sVersion)
        {
            int iPos = sVersion.Length-1;
            bool bHadDigits = false;
            // After this loop iPos is the index of the last non-digit, or -1 when the whole value
            // is digits, so iPos+1 is where the number starts.
            for (; iPos >= 0; iPos --)
            {
                char c = sVersion[iPos];
                if (c >= '0' && c <='9')
                    bHadDigits = true;
                else
                    break;
            }
            if (bHadDigits)
            {
                string sNumber = sVersion.Substring(iPos+1);
                int iNumber = int.Parse(sNumber)+1;

                StringBuilder sbNum = new StringBuilder();
                sbNum.Append(iNumber.ToString());
                while (sbNum.Length < sNumber.Length)
                    sbNum.Insert(0, '0');
                sVersion = sVersion.Substring(0, iPos+1) + sbNum.ToString();
            }
            return sVersion;
        }

        /// <summary>
        /// Returns a copy of sTextData with the object line rewritten to the new ID and name. When
        /// sRenToVersion is not null, the Version List value is replaced too; all other lines are
        /// copied as they are. Unlike IncrementTextVersion, it throws an Exception naming the
        /// unexpected line when a header line is wrong. It returns an empty string for empty input.
        /// </summary>
        internal static string RenameObject(string sTextData, int iRenToID, string sRenToName, string sRenToVersion)
        {
            StringBuilder sb = new StringBuilder();

            if (sTextData == null || sTextData.Length == 0)
                return string.Empty;

            using (StringReader sr = new StringReader(sTextData))
            {
                string s = sr.ReadLine();
                if (!s.Trim().StartsWith(ObjPropChanges.PROP_OBJECT))
                    throw new Exception("OBJECT  expected, found: "+s);

                int iInd = s.IndexOf(ObjPropChanges.PROP_OBJECT);
                string sTypeIDName = s.Substring(iInd + ObjPropChanges.PROP_OBJECT.Length).Trim();

                // Text before "OBJECT " on the line is kept, and SetObjIDName keeps the old type
                // word while replacing the ID and name.
                sTypeIDName = ObjPropChanges.SetObjIDName(sTypeIDName, iRenToID, sRenToName);
                
                s = s.Substring(0, iInd + ObjPropChanges.PROP_OBJECT.Length) + sTypeIDName;

                sb.AppendLine(s);

                s = sr.ReadLine();
                if (s.Trim().StartsWith(ObjPropChanges.PROP_LEFT_BRACE))
                    sb.AppendLine(s);
                else
                    throw new Exception("{ expected, found: "+s);

                s = sr.ReadLine();
                if (s.Trim().StartsWith(ObjPropChanges.PROP_OBJECT_PROPS))
                    sb.AppendLine(s);
                else
                    throw new Exception("OBJECT-PROPERTIES expected, found: "+s);


                s = sr.ReadLine();
                if (!s.Trim().StartsWith(ObjPropChanges.PROP_LEFT_BRACE))
                    throw new Exception("{ expected, found: "+s);


                // Same property-block scan as in IncrementTextVersion: the opening brace is
                // written in the first pass, and the first line starting with "}" ends the scan
                // and is copied by the loop below.
                while (s != null)
                {
                    if (s.Trim().StartsWith(ObjPropChanges.PROP_VERSION_LIST))
                    {
                        iInd = s.IndexOf(ObjPropChanges.PROP_VERSION_LIST);
                        string sOldVersion = s.Substring(iInd + ObjPropChanges.PROP_VERSION_LIST.Length).Trim();
                        bool bPostfixSemi = (sOldVersion.Length > 0 && sOldVersion[sOldVersion.Length - 1] == ';');
                        if (bPostfixSemi)
                            sOldVersion = sOldVersion.Substring(0, sOldVersion.Length - 1).Trim();

                        // A null version keeps the old Version List value as it is written, already
                        // bracketed if it needed it.
                        if (sRenToVersion == null)
                            sRenToVersion = sOldVersion;

                        // A new value holding any of {}; is wrapped in brackets, and each ']' inside
                        // is doubled. So "A;B" is written as "[A;B]".
                        else if (sRenToVersion.IndexOfAny(ObjPropChanges.EXTRA_CHARS.ToCharArray()) >= 0)
                        {
                            sRenToVersion = "[" + sRenToVersion.Replace("]", "]]") + "]";
                        }

                        s = s.Substring(0, iInd + ObjPropChanges.PROP_VERSION_LIST.Length) + sRenToVersion;
                        if (bPostfixSemi)
                            s += ";";
                    }

                    sb.AppendLine(s);

                    // we write the end of props section
                    s = sr.ReadLine();
                    if (s != null && s.Trim().StartsWith(ObjPropChanges.PROP_RIGHT_BRACE))
                        break;
                
                }

                // we copy the rest of the file and make no changes
                while (s != null)
                {
                    sb.AppendLine(s);
                    s = sr.ReadLine();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unwraps a bracketed "type id name" value and keeps the type word up to the first space.
        /// It replaces the rest with the new ID and name, then brackets the result again if it
        /// holds {, } or ;. With "Table 18 Customer", ID 50000 and name "Cust;A", the result is
        /// "[Table 50000 Cust;A]". The old ID and name are discarded whole, so names with spaces
        /// are replaced correctly.
        /// </summary>
        private static string SetObjIDName(string sTypeIDName, int iRenToID, string sRenToName)
        {
            if (sTypeIDName == null || sTypeIDName.Length == 0)
                return string.Empty;

            if (sTypeIDName[0] == '[' && sTypeIDName[sTypeIDName.Length-1] == ']')
            {
                // Undoes the quoting that this method writes: the outer brackets are dropped and
                // each "]]" becomes "]".
                sTypeIDName = sTypeIDName.Substring(1, sTypeIDName.Length - 2).Replace("]]", "]");
            }

            int iStart = sTypeIDName.IndexOf(' ');
            string sTyp = sTypeIDName.Substring(0, iStart);

            sTypeIDName = sTyp + " " + iRenToID.ToString() + " " + sRenToName;

            if (sTypeIDName.IndexOfAny(ObjPropChanges.EXTRA_CHARS.ToCharArray()) >= 0)
            {
                sTypeIDName = "[" + sTypeIDName.Replace("]", "]]") + "]";
            }

            return sTypeIDName;
        }

        /// <summary>
        /// Parses the first line as "OBJECT type id name". It sets iObjID from the second word and
        /// returns everything after that word as the name, which may contain spaces. For "OBJECT
        /// Table 18 Customer Ledger" it sets 18 and returns "Customer Ledger". When any part is
        /// missing it returns an empty string and iObjID stays 0; a non-numeric ID makes int.Parse
        /// throw.
        /// </summary>
        internal static string GetObjectName(string sTextData, out int iObjID)
        {
            iObjID = 0;
            if (sTextData == null || sTextData.Length == 0)
                return string.Empty;

            string sObjName = string.Empty;
            using (StringReader sr = new StringReader(sTextData))
            {
                string s = sr.ReadLine();
                if (!s.Trim().StartsWith(ObjPropChanges.PROP_OBJECT))
                    return string.Empty;

                int iInd = s.IndexOf(ObjPropChanges.PROP_OBJECT);
                string sTypeIDName = s.Substring(iInd + ObjPropChanges.PROP_OBJECT.Length);
                if (sTypeIDName == null || sTypeIDName.Length == 0)
                    return string.Empty;

                if (sTypeIDName[0] == '[' && sTypeIDName[sTypeIDName.Length - 1] == ']')
                {
                    sTypeIDName = sTypeIDName.Substring(1, sTypeIDName.Length - 2).Replace("]]", "]");
                }

                iInd = sTypeIDName.IndexOf(' ');
                if (iInd < 0)
                    return string.Empty;

                string sTypeName = sTypeIDName.Substring(0, iInd);

                int iIDStart = iInd + 1;
                if (iIDStart >= sTypeIDName.Length)
                    return string.Empty;

                // An ID with no following space, as in "Table 18", counts as having no name, and
                // an empty string is returned.
                int iIDEnd = sTypeIDName.IndexOf(' ', iIDStart);
                if (iIDEnd < 0)
                    return string.Empty;
                string sID = sTypeIDName.Substring(iIDStart, iIDEnd - iIDStart);

                iObjID = int.Parse(sID);

                sObjName = sTypeIDName.Substring(iIDEnd + 1);
            }

            return sObjName;
        }//GetObjectName

        /// <summary>
        /// Renames the object to sObjName only when the name parsed from the text differs. It keeps
        /// the object's ID, and the Version List stays as written because null is passed for the
        /// version. The comparison is ordinal and case-sensitive, so "customer" against "Customer"
        /// still triggers a rewrite. An empty sObjName, or text whose object line can't be parsed,
        /// is returned unchanged.
        /// </summary>
        internal static string FixObjectNameAsNeeded(string sTextData, string sObjName)
        {
            if (sObjName == null || sObjName.Length == 0)
                return sTextData;

            int iObjID;
            string sIDName = ObjPropChanges.GetObjectName(sTextData, out iObjID);

            if (sIDName == null || sIDName.Length == 0)
                return sTextData;

            if (sIDName != sObjName)
            {
                sTextData = ObjPropChanges.RenameObject(sTextData, iObjID, sObjName, null);
            }

            return sTextData;
        }
    }
}

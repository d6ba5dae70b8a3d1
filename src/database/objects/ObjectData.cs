/*
 * Keeps one object as three parallel sets of header values: the working set under "Local
 * Configuration", a repository copy in the FS fields, and a database copy in the DB fields.
 * Presence, modification and rename flags set through the public properties feed
 * SetStatusAndAction, which derives a Status and Action and then either adopts the FS copy as the
 * working set or fills the rename targets through SetActionDependentData. SetObjectAsCommitted
 * later moves that Status and Action into the committed fields. Ordering and equality use only
 * type, company and ID. AddToProperFolder files the object in a folder tree, and GetTooltipText
 * renders the working values and flags as text.
 */
using System;
using System.Text;
using System.ComponentModel;
using melremex.navrepo.tools;
using melremex.navrepo.logic;

namespace melremex.navrepo.database.objects
{
	/// <summary>
	/// Sorting and Equals both go through CompareTo, so two instances with the same type, company
	/// and ID count as the same object whatever their names, versions or contents.
	/// </summary>
	public class ObjectData : IComparable
	{
		/// <summary>
		/// Raw type number, cast to the ObjType enum in ToString and passed to
		/// NavUtils.GetObjTypeName for display; it is also the first sort key.
		/// </summary>
		private int iObjType;
		private string sCompanyName;
		private int iObjID;
		private string sObjName;
		private string sObjVersion;
		/// <summary>
		/// HasBlobData tests only this reference, and nothing in this class keeps it consistent
		/// with iBlobSize.
		/// </summary>
		private byte[] btBlobData;
		private int iBlobSize;
		/// <summary>
		/// Compared between the DB and FS copies in SetStatusAndAction to tell whether two sides
		/// hold the same content.
		/// </summary>
		private string sBlobHash;
		private string sTextData;
		private bool bModified;
		private bool bCompiled;
		private int iDbmTableNo;
		/// <summary>
		/// Shown as "Last Modified", separate from dtModifiedOn, which the tooltip prints together
		/// with sModifiedBy.
		/// </summary>
		private DateTime dtModified;
		private DateTime dtAddedOn;
		private string sAddedBy;
		private DateTime dtModifiedOn;
		private string sModifiedBy;

		/// <summary>
		/// Whether the object was already known before the current comparison; it decides between
		/// the "added" and "removed" outcomes in SetStatusAndAction and the tooltip.
		/// </summary>
		private bool bExistedBefore;
		private bool bIsExistOnFS;
		private bool bIsExistOnDB;
		private bool bIsModifiedOnFS;
		private bool bIsModifiedOnDB;
		private bool bIsRenamedOnFS;
		private bool bIsRenamedOnDB;
		/// <summary>
		/// Hold ObjStatus and ObjAction values as ints; SetStatusAndAction overwrites both on every
		/// call.
		/// </summary>
		private int iStatus;
		private int iAction;
		/// <summary>
		/// The committed trio is written only by SetObjectAsCommitted, from the Status and Action
		/// current at that moment.
		/// </summary>
		private bool bIsCommittedObj;
		private int iStatusCommitted;
		private int iActionCommitted;
		/// <summary>
		/// Target identity for a rename, copied from the side opposite the one being renamed by
		/// SetActionDependentData; no code here clears these fields.
		/// </summary>
		private string sRenameToCompany;
		private int iRenameToID;
		private string sRenameToName;
		private string sRenameToVersion;

		/// <summary>
		/// Repository copy of the header values; the parameterless CopyFsObjProps copies it into
		/// the working set.
		/// </summary>
		private string sCompanyNameFS;
		private int iObjIDFS;
		private string sObjNameFS;
		private string sObjVersionFS;
		private int iBlobSizeFS;
		private string sBlobHashFS;
		private bool bModifiedFS;
		private bool bCompiledFS;
		private int iDbmTableNoFS;
		private DateTime dtModifiedFS;
		private DateTime dtAddedOnFS;
		private string sAddedByFS;
		private DateTime dtModifiedOnFS;
		private string sModifiedByFS;

		/// <summary>
		/// Database copy of the header values; dtModifiedDB is weighed against dtModifiedFS
		/// whenever both sides changed, to choose the direction.
		/// </summary>
		private string sCompanyNameDB;
		private int iObjIDDB;
		private string sObjNameDB;
		private string sObjVersionDB;
		private int iBlobSizeDB;
		private string sBlobHashDB;
		private bool bModifiedDB;
		private bool bCompiledDB;
		private int iDbmTableNoDB;
		private DateTime dtModifiedDB;
		private DateTime dtAddedOnDB;
		private string sAddedByDB;
		private DateTime dtModifiedOnDB;
		private string sModifiedByDB;


		#region Public Properties (shared)

		/// <summary>
		/// Browsable(false) keeps the raw number out of a property grid; ObjTypeCode shows the
		/// readable form instead.
		/// </summary>
		[Browsable(false)]
		[Category("Local Configuration")]
		public int ObjType
		{
			get { return iObjType; }
			set { iObjType = value; }
		}
		
		/// <summary>
		/// Read-only and computed on every read, so it always follows the current iObjType.
		/// </summary>
		[DisplayName("Object Type")]
		[Category("Local Configuration")]
		public string ObjTypeCode
		{
			get
			{
				return NavUtils.GetObjTypeName(iObjType);
			}
		}

		[DisplayName("Company Name")]
		[Category("Local Configuration")]
		public string CompanyName
		{
			get
			{
				return sCompanyName;
			}
			set
			{
				sCompanyName = value;
			}
		}

		[DisplayName("Object ID")]
		[Category("Local Configuration")]
		public int ObjID
		{
			get
			{
				return iObjID;
			}
			set
			{
				iObjID = value;
			}
		}

		[DisplayName("Object Name")]
		[Category("Local Configuration")]
		public string ObjName
		{
			get
			{
				return sObjName;
			}
			set
			{
				sObjName = value;
			}
		}

		[DisplayName("Object Version")]
		[Category("Local Configuration")]
		public string ObjVersion
		{
			get
			{
				return sObjVersion;
			}
			set
			{
				sObjVersion = value;
			}
		}

		/// <summary>
		/// Hidden from the grid; only the HasBlobData flag is displayed.
		/// </summary>
		[Browsable(false)]
		[Category("Local Configuration")]
		public byte[] BlobData
		{
			get
			{
				return btBlobData;
			}
			set
			{
				btBlobData = value;
			}
		}
		
		/// <summary>
		/// True for any non-null array, including a zero-length one.
		/// </summary>
		[DisplayName("Has Blob Data")]
		[ReadOnly(true)]
		[Category("Local Configuration")]
		public bool HasBlobData
		{
			get
			{
				return btBlobData != null;
			}
		}

		[DisplayName("Blob Size")]
		[Category("Local Configuration")]
		public int BlobSize
		{
			get
			{
				return iBlobSize;
			}
			set
			{
				iBlobSize = value;
			}
		}

		[DisplayName("Blob Hash")]
		[Category("Local Configuration")]
		public string BlobHash
		{
			get
			{
				return sBlobHash;
			}
			set
			{
				sBlobHash = value;
			}
		}
		
		/// <summary>
		/// Hidden from the grid; HasTextData stands in for it.
		/// </summary>
		[Browsable(false)]
		[Category("Local Configuration")]
		public string TextData
		{
			get
			{
				return sTextData;
			}
			set
			{
				sTextData = value;
			}
		}

		/// <summary>
		/// False for both null and an empty string, unlike HasBlobData.
		/// </summary>
		[DisplayName("Has Text Data")]
		[ReadOnly(true)]
		[Category("Local Configuration")]
		public bool HasTextData
		{
			get
			{
				return sTextData != null && sTextData.Length > 0;
			}
		}

		[DisplayName("Modified")]
		[Category("Local Configuration")]
		public bool IsModified
		{
			get
			{
				return bModified;
			}
			set
			{
				bModified = value;
			}
		}

		[DisplayName("Compiled")]
		[Category("Local Configuration")]
		public bool IsCompiled
		{
			get
			{
				return bCompiled;
			}
			set
			{
				bCompiled = value;
			}
		}

		[DisplayName("DbmTable No")]
		[Category("Local Configuration")]
		public int DbmTableNo
		{
			get
			{
				return iDbmTableNo;
			}
			set
			{
				iDbmTableNo = value;
			}
		}

		[DisplayName("Last Modified")]
		[Category("Local Configuration")]
		public DateTime LastModified
		{
			get
			{
				return dtModified;
			}
			set
			{
				dtModified = value;
			}
		}

		[DisplayName("Added on")]
		[Category("Local Configuration")]
		public DateTime AddedOn
		{
			get
			{
				return dtAddedOn;
			}
			set
			{
				dtAddedOn = value;
			}
		}

		[DisplayName("Added by")]
		[Category("Local Configuration")]
		public string AddedBy
		{
			get
			{
				return sAddedBy;
			}
			set
			{
				sAddedBy = value;
			}
		}

		[DisplayName("Modified on")]
		[Category("Local Configuration")]
		public DateTime ModifiedOn
		{
			get
			{
				return dtModifiedOn;
			}
			set
			{
				dtModifiedOn = value;
			}
		}

		[DisplayName("Modified by")]
		[Category("Local Configuration")]
		public string ModifiedBy
		{
			get
			{
				return sModifiedBy;
			}
			set
			{
				sModifiedBy = value;
			}
		}

		/// <summary>
		/// SetStatusAndAction sets this to true itself when it finds both sides already identical.
		/// </summary>
		[DisplayName("Existed Before")]
		[Category("Local Configuration")]
		public bool ExistedBefore
		{
			get
			{
				return bExistedBefore;
			}
			set
			{
				bExistedBefore = value;
			}
		}

		[DisplayName("Exists into Repository")]
		[Category("Local Configuration")]
		public bool IsExistOnFS
		{
			get
			{
				return bIsExistOnFS;
			}
			set
			{
				bIsExistOnFS = value;
			}
		}

		[DisplayName("Exists into Database")]
		[Category("Local Configuration")]
		public bool IsExistOnDB
		{
			get
			{
				return bIsExistOnDB;
			}
			set
			{
				bIsExistOnDB = value;
			}
		}

		[DisplayName("Modified into Repository")]
		[Category("Local Configuration")]
		public bool IsModifiedOnFS
		{
			get
			{
				return bIsModifiedOnFS;
			}
			set
			{
				bIsModifiedOnFS = value;
			}
		}

		[DisplayName("Modified into Database")]
		[Category("Local Configuration")]
		public bool IsModifiedOnDB
		{
			get
			{
				return bIsModifiedOnDB;
			}
			set
			{
				bIsModifiedOnDB = value;
			}
		}

		[DisplayName("Renamed into Repository")]
		[Category("Local Configuration")]
		public bool IsRenamedOnFS
		{
			get
			{
				return bIsRenamedOnFS;
			}
			set
			{
				bIsRenamedOnFS = value;
			}
		}

		[DisplayName("Renamed into Database")]
		[Category("Local Configuration")]
		public bool IsRenamedOnDB
		{
			get
			{
				return bIsRenamedOnDB;
			}
			set
			{
				bIsRenamedOnDB = value;
			}
		}

		/// <summary>
		/// Hidden numeric value; StatusCode shows the text from NavUtils.GetStatusDescription.
		/// </summary>
		[Browsable(false)]
		[Category("Local Configuration")]
		public int Status
		{
			get
			{
				return iStatus;
			}
			set
			{
				iStatus = value;
			}
		}

		[DisplayName("Status")]
		[Category("Local Configuration")]
		public string StatusCode
		{
			get
			{
				return NavUtils.GetStatusDescription(iStatus);
			}
		}

		/// <summary>
		/// Hidden numeric value; ActionCode shows the text from NavUtils.GetActionDescription.
		/// </summary>
		[Browsable(false)]
		[Category("Local Configuration")]
		public int Action
		{
			get
			{
				return iAction;
			}
			set
			{
				iAction = value;
			}
		}

		[DisplayName("Action")]
		[Category("Local Configuration")]
		public string ActionCode
		{
			get
			{
				return NavUtils.GetActionDescription(iAction);
			}
		}

		/// <summary>
		/// Set to true only by SetObjectAsCommitted here, and the tooltip adds a committed line
		/// when it is set.
		/// </summary>
		[DisplayName("Committed")]
		[Category("Local Configuration")]
		public bool IsCommittedObj
		{
			get
			{
				return bIsCommittedObj;
			}
			set
			{
				bIsCommittedObj = value;
			}
		}

		/// <summary>
		/// Not displayed; holds the Status from before the reset in SetObjectAsCommitted.
		/// </summary>
		[Browsable(false)]
		[Category("Local Configuration")]
		public int StatusCommitted
		{
			get
			{
				return iStatusCommitted;
			}
			set
			{
				iStatusCommitted = value;
			}
		}

		[Browsable(false)]
		[Category("Local Configuration")]
		public int ActionCommitted
		{
			get
			{
				return iActionCommitted;
			}
			set
			{
				iActionCommitted = value;
			}
		}
		
		/// <summary>
		/// The four rename targets are shown in the grid and in the tooltip lines that differ from
		/// the working values.
		/// </summary>
		[DisplayName("Rename to Company")]
		[Category("Local Configuration")]
		public string RenameToCompany
		{
			get
			{
				return sRenameToCompany;
			}
			set
			{
				sRenameToCompany = value;
			}
		}

		[DisplayName("Rename to ID")]
		[Category("Local Configuration")]
		public int RenameToID
		{
			get
			{
				return iRenameToID;
			}
			set
			{
				iRenameToID = value;
			}
		}

		[DisplayName("Rename to Name")]
		[Category("Local Configuration")]
		public string RenameToName
		{
			get
			{
				return sRenameToName;
			}
			set
			{
				sRenameToName = value;
			}
		}

		[DisplayName("Rename to Version")]
		[Category("Local Configuration")]
		public string RenameToVersion
		{
			get
			{
				return sRenameToVersion;
			}
			set
			{
				sRenameToVersion = value;
			}
		}

		#endregion Public Properties (shared)


		#region Public Properties (FS)

		/// <summary>
		/// The display names repeat those of the shared region; only the Category attribute
		/// separates these entries in a property grid.
		/// </summary>
		[DisplayName("Company Name")]
		[Category("Repository")]	//FS
		public string CompanyNameFS
		{
			get
			{
				return sCompanyNameFS;
			}
			set
			{
				sCompanyNameFS = value;
			}
		}

		[DisplayName("Object ID")]
		[Category("Repository")]	//FS
		public int ObjIDFS
		{
			get
			{
				return iObjIDFS;
			}
			set
			{
				iObjIDFS = value;
			}
		}

		[DisplayName("Object Name")]
		[Category("Repository")]	//FS
		public string ObjNameFS
		{
			get
			{
				return sObjNameFS;
			}
			set
			{
				sObjNameFS = value;
			}
		}

		[DisplayName("Object Version")]
		[Category("Repository")]	//FS
		public string ObjVersionFS
		{
			get
			{
				return sObjVersionFS;
			}
			set
			{
				sObjVersionFS = value;
			}
		}

		[DisplayName("Blob Size")]
		[Category("Repository")]	//FS
		public int BlobSizeFS
		{
			get
			{
				return iBlobSizeFS;
			}
			set
			{
				iBlobSizeFS = value;
			}
		}

		[DisplayName("Blob Hash")]
		[Category("Repository")]	//FS
		public string BlobHashFS
		{
			get
			{
				return sBlobHashFS;
			}
			set
			{
				sBlobHashFS = value;
			}
		}

		[DisplayName("Modified")]
		[Category("Repository")]	//FS
		public bool IsModifiedFS
		{
			get
			{
				return bModifiedFS;
			}
			set
			{
				bModifiedFS = value;
			}
		}

		[DisplayName("Compiled")]
		[Category("Repository")]	//FS
		public bool IsCompiledFS
		{
			get
			{
				return bCompiledFS;
			}
			set
			{
				bCompiledFS = value;
			}
		}
		
		[DisplayName("DbmTable No")]
		[Category("Repository")]	//FS
		public int DbmTableNoFS
		{
			get
			{
				return iDbmTableNoFS;
			}
			set
			{
				iDbmTableNoFS = value;
			}
		}

		[DisplayName("Last Modified")]
		[Category("Repository")]	//FS
		public DateTime LastModifiedFS
		{
			get
			{
				return dtModifiedFS;
			}
			set
			{
				dtModifiedFS = value;
			}
		}

		[DisplayName("Added on")]
		[Category("Repository")]	//FS
		public DateTime AddedOnFS
		{
			get
			{
				return dtAddedOnFS;
			}
			set
			{
				dtAddedOnFS = value;
			}
		}

		[DisplayName("Added by")]
		[Category("Repository")]	//FS
		public string AddedByFS
		{
			get
			{
				return sAddedByFS;
			}
			set
			{
				sAddedByFS = value;
			}
		}

		[DisplayName("Modified on")]
		[Category("Repository")]	//FS
		public DateTime ModifiedOnFS
		{
			get
			{
				return dtModifiedOnFS;
			}
			set
			{
				dtModifiedOnFS = value;
			}
		}

		[DisplayName("Modified by")]
		[Category("Repository")]	//FS
		public string ModifiedByFS
		{
			get
			{
				return sModifiedByFS;
			}
			set
			{
				sModifiedByFS = value;
			}
		}

		#endregion Public Properties (FS)


		#region Public Properties (DB)

		/// <summary>
		/// Same layout as the FS region, grouped under "Database".
		/// </summary>
		[DisplayName("Company Name")]
		[Category("Database")]	//DB
		public string CompanyNameDB
		{
			get
			{
				return sCompanyNameDB;
			}
			set
			{
				sCompanyNameDB = value;
			}
		}

		[DisplayName("Object ID")]
		[Category("Database")]	//DB
		public int ObjIDDB
		{
			get
			{
				return iObjIDDB;
			}
			set
			{
				iObjIDDB = value;
			}
		}

		[DisplayName("Object Name")]
		[Category("Database")]	//DB
		public string ObjNameDB
		{
			get
			{
				return sObjNameDB;
			}
			set
			{
				sObjNameDB = value;
			}
		}

		[DisplayName("Object Version")]
		[Category("Database")]	//DB
		public string ObjVersionDB
		{
			get
			{
				return sObjVersionDB;
			}
			set
			{
				sObjVersionDB = value;
			}
		}

		[DisplayName("Blob Size")]
		[Category("Database")]	//DB
		public int BlobSizeDB
		{
			get
			{
				return iBlobSizeDB;
			}
			set
			{
				iBlobSizeDB = value;
			}
		}

		[DisplayName("Blob Hash")]
		[Category("Database")]	//DB
		public string BlobHashDB
		{
			get
			{
				return sBlobHashDB;
			}
			set
			{
				sBlobHashDB = value;
			}
		}

		[DisplayName("Modified")]
		[Category("Database")]	//DB
		public bool IsModifiedDB
		{
			get
			{
				return bModifiedDB;
			}
			set
			{
				bModifiedDB = value;
			}
		}

		[DisplayName("Compiled")]
		[Category("Database")]	//DB
		public bool IsCompiledDB
		{
			get
			{
				return bCompiledDB;
			}
			set
			{
				bCompiledDB = value;
			}
		}
		
		[DisplayName("DbmTable No")]
		[Category("Database")]	//DB
		public int DbmTableNoDB
		{
			get
			{
				return iDbmTableNoDB;
			}
			set
			{
				iDbmTableNoDB = value;
			}
		}

		[DisplayName("Last Modified")]
		[Category("Database")]	//DB
		public DateTime LastModifiedDB
		{
			get
			{
				return dtModifiedDB;
			}
			set
			{
				dtModifiedDB = value;
			}
		}

		[DisplayName("Added on")]
		[Category("Database")]	//DB
		public DateTime AddedOnDB
		{
			get
			{
				return dtAddedOnDB;
			}
			set
			{
				dtAddedOnDB = value;
			}
		}

		[DisplayName("Added by")]
		[Category("Database")]	//DB
		public string AddedByDB
		{
			get
			{
				return sAddedByDB;
			}
			set
			{
				sAddedByDB = value;
			}
		}

		[DisplayName("Modified on")]
		[Category("Database")]	//DB
		public DateTime ModifiedOnDB
		{
			get
			{
				return dtModifiedOnDB;
			}
			set
			{
				dtModifiedOnDB = value;
			}
		}

		[DisplayName("Modified by")]
		[Category("Database")]	//DB
		public string ModifiedByDB
		{
			get
			{
				return sModifiedByDB;
			}
			set
			{
				sModifiedByDB = value;
			}
		}

		#endregion Public Properties (DB)


		#region Overrides

		/// <summary>
		/// An undefined enum value prints as its number; for ID 50 and name "Sales" the result is
		/// the enum text, then " 50 - Sales".
		/// </summary>
		public override string ToString()
		{
			return ((ObjType)iObjType) + " " + iObjID.ToString() + " - " + sObjName;
		}

		#endregion Overrides


		#region IComparable Members

		/// <summary>
		/// Orders by type, then company, then ID; name, version and content are ignored. A null
		/// argument ends in a NullReferenceException at the ObjType read, and any other type fails
		/// at the cast.
		/// </summary>
		public int CompareTo(object obj)
		{
			ObjectData objToCompare = (ObjectData)obj;
			if (this.ObjType != objToCompare.ObjType)
			{
				return this.ObjType.CompareTo(objToCompare.ObjType);
			}
			else
			{
				// The != test is an ordinal equality check, while string.Compare ranks null below
				// any string, so objects without a company sort first within a type.
				if (this.CompanyName != objToCompare.CompanyName)
				{
					return string.Compare(this.CompanyName, objToCompare.CompanyName);
				}
				else
				{
					// Last key, reached only when type and company already match.
					return this.ObjID.CompareTo(objToCompare.ObjID);
				}
			}
		}

		#endregion IComparable Members

		/// <summary>
		/// Returns false for null or another type instead of letting CompareTo throw on them.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is ObjectData))
				return false;

			ObjectData objToCompare = (ObjectData)obj;
			return (this.CompareTo(objToCompare) == 0);
		}


		#region Utility methods

		/// <summary>
		/// Builds CRLF-separated lines with blank lines between groups; the last line gets no
		/// trailing break. Every label comes from LangUtils.GetResString.
		/// </summary>
		public string GetTooltipText()
		{
			StringBuilder sb = new StringBuilder();
			string sLineBreak = "\r\n";

			sb.Append(NavUtils.GetObjTypeName(iObjType) + " " + iObjID.ToString() + " - " + sObjName)
				.Append(sLineBreak);
			// Company and version lines are left out when null or empty.
			if (sCompanyName != null && sCompanyName.Length > 0)
			{
				sb.Append(LangUtils.GetResString("tipCompany") + " " + sCompanyName)
					.Append(sLineBreak);
			}
			if (sObjVersion != null && sObjVersion.Length > 0)
			{
				sb.Append(LangUtils.GetResString("tipVersion") + " " + sObjVersion)
					.Append(sLineBreak);
			}
			// Blank line, then the blob size, the modified, compiled and last-modified lines, from
			// the working values only.
			sb.Append(sLineBreak);
			sb.Append(LangUtils.GetResString("tipBlobSize") + " " + iBlobSize.ToString())
				.Append(sLineBreak);
			sb.Append(LangUtils.GetResString("tipModified") + " " + LangUtils.GetResString(bModified ? "tipYes" : "tipNo"))
				.Append(sLineBreak);
			sb.Append(LangUtils.GetResString("tipCompiled") + " " + LangUtils.GetResString(bCompiled ? "tipYes" : "tipNo"))
				.Append(sLineBreak);
			sb.Append(LangUtils.GetResString("tipLastModified") + " " + DateUtils.DateTimeToString(dtModified))
				.Append(sLineBreak);

			sb.Append(sLineBreak);
			sb.Append(LangUtils.GetResString("tipExisted") + " " + LangUtils.GetResString(bExistedBefore ? "tipYes" : "tipNo"))
				.Append(sLineBreak);
			
			// Existed before but now missing somewhere gives removal lines, while new and present
			// somewhere gives "added" lines. An old object present on the FS only prints just
			// tipRemovedDB, and a new object present on neither side prints neither group.
			if (bExistedBefore && (!bIsExistOnFS || !bIsExistOnDB))
			{
				if (!bIsExistOnDB)
					sb.Append(LangUtils.GetResString("tipRemovedDB"))
						.Append(sLineBreak);

				if (!bIsExistOnFS)
					sb.Append(LangUtils.GetResString("tipRemovedFS"))
						.Append(sLineBreak);
				
				sb.Append(sLineBreak);
			}
			else if (!bExistedBefore && (bIsExistOnFS || bIsExistOnDB))
			{
				if (bIsExistOnDB)
					sb.Append(LangUtils.GetResString("tipAddedDB"))
						.Append(sLineBreak);

				if (bIsExistOnFS)
					sb.Append(LangUtils.GetResString("tipAddedFS"))
						.Append(sLineBreak);

				sb.Append(sLineBreak);
			}

			// Each of these groups is followed by a blank line only when at least one of its flags
			// is set.
			if (bIsModifiedOnFS || bIsModifiedOnDB)
			{
				if (bIsModifiedOnDB)
					sb.Append(LangUtils.GetResString("tipModifiedDB"))
						.Append(sLineBreak);

				if (bIsModifiedOnFS)
					sb.Append(LangUtils.GetResString("tipModifiedFS"))
						.Append(sLineBreak);

				sb.Append(sLineBreak);
			}

			if (bIsRenamedOnFS || bIsRenamedOnDB)
			{
				if (bIsRenamedOnDB)
					sb.Append(LangUtils.GetResString("tipRenamedDB"))
						.Append(sLineBreak);

				if (bIsRenamedOnFS)
					sb.Append(LangUtils.GetResString("tipRenamedFS"))
						.Append(sLineBreak);

				// Only targets that differ from the working values are listed. The != tests are
				// ordinal string checks, so null and an empty string count as different.
				if (sCompanyName != sRenameToCompany)
					sb.Append(LangUtils.GetResString("tipRenameCompany") + " " + sRenameToCompany)
						.Append(sLineBreak);

				if (iObjID != iRenameToID)
					sb.Append(LangUtils.GetResString("tipRenameID") + " " + iRenameToID.ToString())
						.Append(sLineBreak);

				if (sObjName != sRenameToName)
					sb.Append(LangUtils.GetResString("tipRenameName") + " " + sRenameToName)
						.Append(sLineBreak);

				if (sObjVersion != sRenameToVersion)
					sb.Append(LangUtils.GetResString("tipRenameVersion") + " " + sRenameToVersion)
						.Append(sLineBreak);

				sb.Append(sLineBreak);
			}

			// The committed line is independent of the status flags above.
			if (bIsCommittedObj)
			{
				sb.Append(LangUtils.GetResString("tipCommitted"))
					.Append(sLineBreak);

				sb.Append(sLineBreak);
			}

			// Closing two lines with the added and modified stamps; a null name just prints
			// nothing after the label.
			sb.Append(LangUtils.GetResString("tipAddedOn") + " " + DateUtils.DateTimeToString(dtAddedOn))
				.Append(" ")
				.Append(LangUtils.GetResString("tipBy") + " " + sAddedBy)
				.Append(sLineBreak);

			sb.Append(LangUtils.GetResString("tipModifiedOn") + " " + DateUtils.DateTimeToString(dtModifiedOn))
				.Append(" ")
				.Append(LangUtils.GetResString("tipBy") + " " + sModifiedBy);

			return sb.ToString();
		}

		/// <summary>
		/// Looks up the type folder by number, then the company subfolder by name when a company is
		/// set, so objects without a company stay directly under their type folder.
		/// </summary>
		public void AddToProperFolder(FolderData rootFolder)
		{
			FolderData foldData = rootFolder.FindFolder(iObjType);
			if (sCompanyName != null && sCompanyName.Length > 0)
			{
				foldData = foldData.FindFolder(sCompanyName);
			}
			// The object is added to both collections, to Objects through Add and to DictObjects
			// under its ID, so lookups by ID in that folder reach it.
			foldData.Objects.Add(this);
			foldData.DictObjects[iObjID] = this;
		}

		/// <summary>
		/// Decides Status and Action from the presence, modification and rename flags. It returns
		/// true when both sides already hold the same content, and in that case the object is
		/// adopted as unchanged. Status and Action start as UNCHANGED and DO_NOTHING. An object found on
		/// both sides that existed before, with no modification or rename flag set, keeps those
		/// values.
		/// </summary>
		public bool SetStatusAndAction()
		{
			// Becomes true only in the ADDED_BOTH and RENAMED_BOTH branches when hash, name and
			// version agree on both sides; company and ID are not part of that check.
			bool bNoNeedToUpdate = false;

			iStatus = (int)ObjStatus.UNCHANGED;
			iAction = (int)ObjAction.DO_NOTHING;

			if (bIsExistOnDB)
			{
				if (bIsExistOnFS)
				{
					// Called only for an object new on both sides, before any flag is tested.
					if (!bExistedBefore)
						RepositoryActions.SetObjPropsFromRepo(this, true);

					// Modification outranks the added and renamed cases, so a new object with a
					// modified flag still gets a MODIFIED status. Ties go to the database: DB
					// 10:00 against FS 09:30, or equal times, give MODIFY_FS.
					if (bIsModifiedOnDB && bIsModifiedOnFS)
					{
						iStatus = (int)ObjStatus.MODIFIED_BOTH;
						iAction = dtModifiedDB >= dtModifiedFS ? (int)ObjAction.MODIFY_FS : (int)ObjAction.MODIFY_DB;
					}
					else if (bIsModifiedOnDB)
					{
						iStatus = (int)ObjStatus.MODIFIED_DB;
						iAction = (int)ObjAction.MODIFY_FS;
					}
					else if (bIsModifiedOnFS)
					{
						iStatus = (int)ObjStatus.MODIFIED_FS;
						iAction = (int)ObjAction.MODIFY_DB;
					}
					else if (!bExistedBefore)
					{
						// Same tie rule as above: equal times give ADDTO_FS.
						iStatus = (int)ObjStatus.ADDED_BOTH;
						iAction = dtModifiedDB >= dtModifiedFS ? (int)ObjAction.ADDTO_FS : (int)ObjAction.ADDTO_DB;

						if (sBlobHashDB == sBlobHashFS &&
							sObjNameDB == sObjNameFS && sObjVersionDB == sObjVersionFS)
						{
							bNoNeedToUpdate = true;
						}
					}
					else if (bIsRenamedOnDB && bIsRenamedOnFS)
					{
						iStatus = (int)ObjStatus.RENAMED_BOTH;
						iAction = dtModifiedDB >= dtModifiedFS ? (int)ObjAction.RENAME_FS : (int)ObjAction.RENAME_DB;

						if (sBlobHashDB == sBlobHashFS &&
							sObjNameDB == sObjNameFS && sObjVersionDB == sObjVersionFS)
						{
							bNoNeedToUpdate = true;
						}
					}
					else if (bIsRenamedOnDB)
					{
						iStatus = (int)ObjStatus.RENAMED_DB;
						iAction = (int)ObjAction.RENAME_FS;
					}
					else if (bIsRenamedOnFS)
					{
						iStatus = (int)ObjStatus.RENAMED_FS;
						iAction = (int)ObjAction.RENAME_DB;
					}
				}
				else
				{
					// Present in the database only: an old object was removed from the repository,
					// so the database copy is removed too, while a new one is added to the
					// repository.
					if (bExistedBefore)
					{
						iStatus = (int)ObjStatus.REMOVED_FS;
						iAction = (int)ObjAction.REMOVE_DB;
					}
					else
					{
						iStatus = (int)ObjStatus.ADDED_DB;
						iAction = (int)ObjAction.ADDTO_FS;
					}
				}
			}
			else
			{
				// Mirror of the database-only case for an object present only in the repository.
				if (bIsExistOnFS)
				{
					if (bExistedBefore)
					{
						iStatus = (int)ObjStatus.REMOVED_DB;
						iAction = (int)ObjAction.REMOVE_FS;
					}
					else
					{
						iStatus = (int)ObjStatus.ADDED_FS;
						iAction = (int)ObjAction.ADDTO_DB;
					}
				}
				else
				{
					// Missing on both sides: only the configuration entry remains to be removed,
					// whatever bExistedBefore says.
					iStatus = (int)ObjStatus.REMOVED_BOTH;
					iAction = (int)ObjAction.REMOVE_CFG;
				}
			}

			// Matching content is adopted from the FS copy and marked as existing, so the next run
			// starts from the "existed before" branches. Otherwise the rename targets are filled
			// for rename actions.
			if (bNoNeedToUpdate)
			{
				CopyFsObjProps();
				bExistedBefore = true;

				iStatus = (int)ObjStatus.UNCHANGED;
				iAction = (int)ObjAction.DO_NOTHING;
			}
			else
			{
				SetActionDependentData();
			}

			return bNoNeedToUpdate;
		}

		/// <summary>
		/// Copies another object's working values into both this working set and the FS copy. Type,
		/// blob and text data, the DB copy and all flags stay as they are.
		/// </summary>
		public void CopyFsObjProps(ObjectData objRev)
		{
			this.CompanyName = objRev.CompanyName;
			this.ObjID = objRev.ObjID;
			this.ObjName = objRev.ObjName;
			this.ObjVersion = objRev.ObjVersion;
			this.BlobSize = objRev.BlobSize;
			this.LastModified = objRev.LastModified;
			this.IsModified = objRev.IsModified;
			this.IsCompiled = objRev.IsCompiled;
			this.DbmTableNo = objRev.DbmTableNo;
			this.BlobHash = objRev.BlobHash;
			this.AddedOn = objRev.AddedOn;
			this.AddedBy = objRev.AddedBy;
			this.ModifiedOn = objRev.ModifiedOn;
			this.ModifiedBy = objRev.ModifiedBy;

			this.CompanyNameFS = objRev.CompanyName;
			this.ObjIDFS = objRev.ObjID;
			this.ObjNameFS = objRev.ObjName;
			this.ObjVersionFS = objRev.ObjVersion;
			this.BlobSizeFS = objRev.BlobSize;
			this.LastModifiedFS = objRev.LastModified;
			this.IsModifiedFS = objRev.IsModified;
			this.IsCompiledFS = objRev.IsCompiled;
			this.DbmTableNoFS = objRev.DbmTableNo;
			this.BlobHashFS = objRev.BlobHash;
			this.AddedOnFS = objRev.AddedOn;
			this.AddedByFS = objRev.AddedBy;
			this.ModifiedOnFS = objRev.ModifiedOn;
			this.ModifiedByFS = objRev.ModifiedBy;
		}

		/// <summary>
		/// Overwrites the working set with the FS copy; type, the DB copy and the flags are
		/// untouched.
		/// </summary>
		public void CopyFsObjProps()
		{
			this.CompanyName = this.CompanyNameFS;
			this.ObjID = this.ObjIDFS;
			this.ObjName = this.ObjNameFS;
			this.ObjVersion = this.ObjVersionFS;
			this.BlobSize = this.BlobSizeFS;
			this.LastModified = this.LastModifiedFS;
			this.IsModified = this.IsModifiedFS;
			this.IsCompiled = this.IsCompiledFS;
			this.DbmTableNo = this.DbmTableNoFS;
			this.BlobHash = this.BlobHashFS;
			this.AddedOn = this.AddedOnFS;
			this.AddedBy = this.AddedByFS;
			this.ModifiedOn = this.ModifiedOnFS;
			this.ModifiedBy = this.ModifiedByFS;
		}

		/// <summary>
		/// The current Status and Action must be saved into the committed fields before the reset
		/// below. Otherwise the committed values would read UNCHANGED and DO_NOTHING.
		/// </summary>
		public void SetObjectAsCommitted()
		{
			// Only change flags are cleared; the presence flags and bExistedBefore keep their
			// values.
			bIsModifiedOnFS =
				bIsModifiedOnDB =
				bIsRenamedOnFS =
				bIsRenamedOnDB =
				false;

			iStatusCommitted = this.Status;
			iActionCommitted = this.Action;

			iStatus = (int)ObjStatus.UNCHANGED;
			iAction = (int)ObjAction.DO_NOTHING;

			bIsCommittedObj = true;
		}

		/// <summary>
		/// A database rename targets the repository identity and a repository rename targets the
		/// database identity. With RENAME_DB, ObjIDFS 51 and ObjIDDB 50, iRenameToID becomes 51.
		/// Any other action leaves the rename fields as they were.
		/// </summary>
		public void SetActionDependentData()
		{
			if (iAction == (int)ObjAction.RENAME_DB || iAction == (int)ObjAction.MODIFY_AND_RENAME_DB)
			{
				this.sRenameToCompany = this.sCompanyNameFS;
				this.iRenameToID = this.iObjIDFS;
				this.sRenameToName = this.sObjNameFS;
				this.sRenameToVersion = this.sObjVersionFS;
			}
			else if (iAction == (int)ObjAction.RENAME_FS || iAction == (int)ObjAction.MODIFY_AND_RENAME_FS)
			{
				this.sRenameToCompany = this.sCompanyNameDB;
				this.iRenameToID = this.iObjIDDB;
				this.sRenameToName = this.sObjNameDB;
				this.sRenameToVersion = this.sObjVersionDB;
			}
		}

		#endregion Utility methods


		#region Internal Methods

		/// <summary>
		/// The name depends on the ID alone: ID 50 gives "50.blb", with no type, company or name in
		/// it.
		/// </summary>
		internal string GetObjFileNameBlob()
		{
			return iObjID + ".blb";
		}

		/// <summary>
		/// Same rule as the blob name: ID 50 gives "50.txt".
		/// </summary>
		internal string GetObjFileNameText()
		{
			return iObjID + ".txt";
		}

		#endregion Internal Methods
	}
}

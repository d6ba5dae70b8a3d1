/*
 * Holds one entry of an ignore list, keyed by object type, company name and object ID, together
 * with who added or last changed it and when. The entries can be sorted, and each can be shown as
 * a short text label.
 */
using System;

namespace melremex.navrepo.database.objects
{
    class IgnoreObjectData : IComparable
    {
        private int iObjType;
        private string sCompanyName;
        private int iObjID;
        private string sObjName;
        private DateTime dtAddedOn;
        private string sAddedBy;
        private DateTime dtModifiedOn;
        private string sModifiedBy;

        public int ObjType { get { return iObjType; } set { iObjType = value; } }
        public string CompanyName { get { return sCompanyName; } set { sCompanyName = value; } }
        public int ObjID { get { return iObjID; } set { iObjID = value; } }
        public string ObjName { get { return sObjName; } set { sObjName = value; } }

        public DateTime AddedOn { get { return dtAddedOn; } set { dtAddedOn = value; } }
        public string AddedBy { get { return sAddedBy; } set { sAddedBy = value; } }
        public DateTime ModifiedOn { get { return dtModifiedOn; } set { dtModifiedOn = value; } }
        public string ModifiedBy { get { return sModifiedBy; } set { sModifiedBy = value; } }

        public override string ToString()
        {
            // Casting to the ObjType enum prints the member name, and a value that is not defined
            // in the enum prints as its number.
            return ((ObjType)iObjType) + " " + iObjID + " - " + sObjName;
        }

        #region IComparable Members

        /// <summary>
        /// Sorting is by type, then company name, then ID. Passing an object of another class
        /// throws InvalidCastException, and passing null throws NullReferenceException. When the
        /// company names differ, string.CompareTo gives a culture-sensitive order.
        /// </summary>
        public int CompareTo(Object obj)
        {
            IgnoreObjectData ioth = (IgnoreObjectData)obj;
            if (this.ObjType != ioth.ObjType)
                return this.ObjType.CompareTo(ioth.ObjType);
            if (this.CompanyName != ioth.CompanyName)
                return this.CompanyName.CompareTo(ioth.CompanyName);
            return this.ObjID.CompareTo(ioth.ObjID);
        }

        #endregion
    }
}

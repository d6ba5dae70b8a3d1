/*
 * Shows one object's properties side by side in a read-only grid, with columns for database,
 * repository and local values, and tints rows pink where the values disagree. On Load, each entry
 * of the hidden designer list lstPropNames becomes one grid row, and that row's index is passed to
 * GetPropValue, whose switch case with the same number picks the three values from the ObjectData
 * given to the constructor. The list order and the switch cases must therefore stay aligned:
 * inserting or reordering a list item shifts every value below it. Flags are shown through
 * localized resource strings.
 */
using System;
using System.Windows.Forms;

using melremex.navrepo.tools;

namespace melremex.navrepo.database.objects  {
  public partial class ObjectPropsDialog : Form {
    ObjectData obj;

    /// <summary>
    /// Holds the three textual values of one row; they are compared as strings, so null and ""
    /// count as different.
    /// </summary>
    private class ObjPropCont {
      internal string sDatabaseValue;
      internal string sRepositoryValue;
      internal string sLocalValue;

      /// <summary>
      /// True when any pair of the three differs; e.g. "5", "5", "6" gives true, while three equal
      /// values give false.
      /// </summary>
      internal bool IsHavingDiff() {
        return (this.sDatabaseValue != this.sRepositoryValue) ||
               (this.sDatabaseValue != this.sLocalValue) ||
               (this.sRepositoryValue != this.sLocalValue);
      }
    }

    /// <summary>
    /// The object is kept for the Load handler; with null the dialog still opens and shows only the
    /// property names.
    /// </summary>
    public ObjectPropsDialog(ObjectData obj) {
      this.obj = obj;
      this.Icon = ResUtils.GetApplicationIcon();
      InitializeComponent();
      this.Load += new EventHandler(ObjectPropsDialog_Load);
    }

    private void ObjectPropsDialog_Load(object sender, EventArgs e) {
      try {
        if (this.obj != null)
          this.Text += " - " + obj.ToString();

        // One row per list entry, in list order, so the thirteen entries yield rows 0 to 12.
        for (int i = 0; i < lstPropNames.Items.Count; i++) {
          string sEntry = (string)lstPropNames.Items[i];
          int iIdx = this.gridObjects.Rows.Add();
          DataGridViewRow r = this.gridObjects.Rows[iIdx];
          r.Cells["colProperty"].Value = sEntry;

          // The row index doubles as the property selector: row 2, labelled "ID", is filled by
          // case 2.
          ObjPropCont objPropCont = GetPropValue(iIdx);
          if (objPropCont != null) {
            r.Cells["colDatabase"].Value = objPropCont.sDatabaseValue;
            r.Cells["colRepository"].Value = objPropCont.sRepositoryValue;
            r.Cells["colLocal"].Value = objPropCont.sLocalValue;

            if (objPropCont.IsHavingDiff()) {
              r.DefaultCellStyle.BackColor = System.Drawing.Color.Pink;
            }
          }
        }
      }
      catch (Exception ex) {
        // Any exception stops filling; rows added before it stay in the grid and the exception
        // goes to Globals.ShowError.
        Globals.ShowError(ex);
      }
    }

    private ObjPropCont GetPropValue(int iRow) {
      if (this.obj == null)
        return null;

      ObjPropCont retCont = new ObjPropCont();

      switch (iRow) {
        // All three columns come from the same ObjType, so this row is never highlighted.
        case  0: retCont.sLocalValue       = NavUtils.GetObjTypeName(obj.ObjType);
                 retCont.sDatabaseValue    = NavUtils.GetObjTypeName(obj.ObjType);        
                 retCont.sRepositoryValue  = NavUtils.GetObjTypeName(obj.ObjType);        
                 break;
        case  1: retCont.sLocalValue       = obj.CompanyName;
                 retCont.sDatabaseValue    = obj.CompanyNameDB;
                 retCont.sRepositoryValue  = obj.CompanyNameFS;
                 break;
        case  2: retCont.sLocalValue       = obj.ObjID.ToString();
                 retCont.sDatabaseValue    = obj.ObjIDDB.ToString();
                 retCont.sRepositoryValue  = obj.ObjIDFS.ToString();
                 break;
        case  3: retCont.sLocalValue       = obj.ObjName;
                 retCont.sDatabaseValue    = obj.ObjNameDB;
                 retCont.sRepositoryValue  = obj.ObjNameFS;
                 break;
        case  4: retCont.sLocalValue       = obj.ObjVersion;
                 retCont.sDatabaseValue    = obj.ObjVersionDB;
                 retCont.sRepositoryValue  = obj.ObjVersionFS;
                 break;
        case  5: retCont.sLocalValue       = obj.BlobSize.ToString();
                 retCont.sDatabaseValue    = obj.BlobSizeDB.ToString();
                 retCont.sRepositoryValue  = obj.BlobSizeFS.ToString();
                 break;
        case  6: retCont.sLocalValue       = obj.LastModified.ToString();
                 retCont.sDatabaseValue    = obj.LastModifiedDB.ToString();
                 retCont.sRepositoryValue  = obj.LastModifiedFS.ToString();
                 break;
        case  7: retCont.sLocalValue       = GetBoolValue(obj.IsModified);
                 retCont.sDatabaseValue    = GetBoolValue(obj.IsModifiedDB);
                 retCont.sRepositoryValue  = GetBoolValue(obj.IsModifiedFS);
                 break;
        case  8: retCont.sLocalValue       = GetBoolValue(obj.IsCompiled);
                 retCont.sDatabaseValue    = GetBoolValue(obj.IsCompiledDB);
                 retCont.sRepositoryValue  = GetBoolValue(obj.IsCompiledFS);
                 break;
        case  9: retCont.sLocalValue       = obj.DbmTableNo.ToString();
                 retCont.sDatabaseValue    = obj.DbmTableNoDB.ToString();
                 retCont.sRepositoryValue  = obj.DbmTableNoFS.ToString();
                 break;
        case 10: retCont.sLocalValue       = GetBoolValue(obj.ExistedBefore);
                 retCont.sDatabaseValue    = GetBoolValue(obj.IsExistOnDB);
                 retCont.sRepositoryValue  = GetBoolValue(obj.IsExistOnFS);
                 break;
        // There is no local value for this flag, so the local column always shows false and the
        // row turns pink whenever the database or repository side reports true.
        case 11: retCont.sLocalValue       = GetBoolValue(false);
                 retCont.sDatabaseValue    = GetBoolValue(obj.IsModifiedOnDB);
                 retCont.sRepositoryValue  = GetBoolValue(obj.IsModifiedOnFS);
                 break;
        case 12: retCont.sLocalValue       = GetBoolValue(false);
                 retCont.sDatabaseValue    = GetBoolValue(obj.IsRenamedOnDB);
                 retCont.sRepositoryValue  = GetBoolValue(obj.IsRenamedOnFS);
                 break;

        // Any row index above 12 gets null, which leaves its value cells empty and its colour
        // unchanged.
        default:
          retCont = null;    
          break;
      }

      return retCont;
    }

    /// <summary>
    /// Turns a flag into the localized true or false text, which is what IsHavingDiff later
    /// compares.
    /// </summary>
    private string GetBoolValue(bool bValue) {
      return bValue ? LangUtils.GetResString("propValueTrue") : LangUtils.GetResString("propValueFalse");
    }
  }
}

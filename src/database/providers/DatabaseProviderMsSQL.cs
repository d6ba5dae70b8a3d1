/*
 * Implements the database provider interface for SQL Server, reading and writing rows of the
 * Object table through SqlClient. GetDbConnectionString builds every connection string from a
 * DatabaseInfo, and the registry helpers feed it and the default-instance lookup. The methods that
 * receive an IDbConnection expect an open SqlConnection owned by the caller and never close it.
 * The methods that take a DatabaseInfo open and dispose their own connection. SaveObject calls
 * IsObjectExist first to choose between insert and update, and the two load methods share
 * GetFieldIndex and GetBlobData to read the BLOB column.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Collections.Generic;
using melremex.navrepo.tools;
using melremex.navrepo.database.objects;
using Microsoft.Win32;

namespace melremex.navrepo.database.providers
{
	public class DatabaseProviderMsSQL : IDatabaseProvider
    {
        /// <summary>
        /// Query whose result rows carry the database name in their first column, read by
        /// GetDatabaseNames.
        /// </summary>
        private const string DB_ENUM_DATABASES = "exec sp_databases";

        public DatabaseProviderMsSQL()
		{
        }

        public string GetDescriptiveName()
        {
            return "MS SQL Server";
        }

        public string GetShortName()
        {
            return "mssql";
        }

        public string GetDbProviderName()
        {
            return "System.Data.SqlClient";
        }

        /// <summary>
        /// Builds the string piece by piece. For example, server "srv" with TCP, a specific port
        /// "1500", database "Nav" and SQL login gives "Server=srv,1500;Network
        /// Library=dbmssocn;Database=Nav;Trusted_Connection=False;User Id=..;Password=..;".
        /// </summary>
        public string GetDbConnectionString(DatabaseInfo dbInfo, string sDbName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Server=").Append(dbInfo.dbServer);
            // dbmssocn selects TCP/IP. The port is appended after a comma only when the port flag
            // is set and the port text is non-empty.
            if (dbInfo.dbUseTcpConn)
            {
                if (dbInfo.dbUseSpecPort && dbInfo.dbPort != null && dbInfo.dbPort.Length > 0)
                {
                    sb.Append(",").Append(dbInfo.dbPort);
                }
                sb.Append(";Network Library=dbmssocn");
            }
            else
            {
                // Without TCP, shared memory (dbmslpcn) is forced only for a local server when the
                // registry shows version 90. Otherwise no library is named and the client's
                // default applies.
                int sqlVersion = GetInstalledSqlVersion();
                if (sqlVersion >= 90) // sql-server 2005 or higher
                {
                    if (NetUtils.IsDbServerLocalHost(dbInfo.dbServer))
                    {
                        sb.Append(";Network Library=dbmslpcn");
                    }
                }
            }
            if (sDbName != null && sDbName.Length > 0)
            {
                // AppendKeyValuePair adds the leading separator and quotes the value where needed,
                // so names containing ';' or '=' do not break the string.
                System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(sb, "Database", sDbName);
            }
            if (!dbInfo.dbUseWinAuth)
            {
                sb.Append(";Trusted_Connection=False");
                System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(sb, "User Id", dbInfo.dbUser);
                System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(sb, "Password", dbInfo.dbPass);
            }
            else // windows authentification
            {
                sb.Append(";Trusted_Connection=True");
            }
            sb.Append(";");
            return sb.ToString();
        }

        public bool IsDatabaseNameMandatory()
        {
            return false;
        }

        public string GetDefaultPort()
        {
            return "1433";
        }

        /// <summary>
        /// Returns "SQLEXPRESS" only when both registry checks agree. Returns null in every other
        /// case, including when the registry could not be read.
        /// </summary>
        public string GetDefaultDbInstance()
        {
            int sqlVersion = GetInstalledSqlVersion();
            List<string> lInstances = GetInstancesList();
            if (sqlVersion >= 90 && lInstances.Contains("SQLEXPRESS"))
            {
                return "SQLEXPRESS";
            }
            return null;
        }

        public string GetDefaultUsername()
        {
            return "sa";
        }

        public string GetDefaultPassword()
        {
            return String.Empty;
        }

        public bool IsByDefaultUseWinAuth()
        {
            return false;
        }

        public bool IsByDefaultUseTcpConn()
        {
            return false;
        }

        public bool IsByDefaultUseSpecPort()
        {
            return false;
        }

        public bool CanUsernameMatchSysadmin()
        {
            return false;
        }

        public IDbConnection GetDbConnecttion(String sConnectionString)
        {
            IDbConnection conn = new SqlConnection(sConnectionString);
            return conn;
        }

        /// <summary>
        /// Success means no exception. Any failure from Open propagates to the caller, and the
        /// using block closes the connection either way.
        /// </summary>
        public void CheckIfConnectionIsOK(DatabaseInfo dbInfo, String sDbDatabase)
        {
            string sConnectionString = GetDbConnectionString(dbInfo, sDbDatabase);
            using (IDbConnection conn = GetDbConnecttion(sConnectionString))
            {
                if (conn != null)
                {
                    conn.Open();
                }
            }
		}
		
		/// <summary>
		/// Runs on the caller's connection and leaves it open. An empty server result yields an
		/// empty list.
		/// </summary>
		public List<String> GetDatabaseNames(IDbConnection conn)
		{
            List<String> lDatabaseNames = new List<String>();
            IDbCommand cmd = null;
			IDataReader reader = null;

            try
            {
                cmd = conn.CreateCommand();
                cmd.CommandText = DB_ENUM_DATABASES;

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // The cast assumes the first column is a non-null string. A DBNull there
                    // raises InvalidCastException.
                    String sDatabaseName = (String)reader[0];
                    lDatabaseNames.Add(sDatabaseName);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
    			// Closing the reader before disposing the command frees the connection for the
    			// caller's next command.
    			if (reader != null) { reader.Close(); }
	    		if (cmd != null) { cmd.Dispose(); }
            }
			
			return lDatabaseNames;
		}

        // sql-server 2005 or higher
        private int GetInstalledSqlVersion()
        {
            // Defaults to 80 when the key named 90 is absent or the registry read throws, so
            // callers then take the non-2005 paths.
            int iSqlVersion = 80;
            try
            {
                RegistryKey reg2005 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server\\90");
                if (reg2005 != null)
                {
                    iSqlVersion = 90;
                    reg2005.Close();
                }
            }
            catch (Exception)
            {
            }
            return iSqlVersion;
        }

        /// <summary>
        /// Reads the InstalledInstances multi-string value. It returns an empty list when the key
        /// or value is missing or reading fails, so Contains in GetDefaultDbInstance simply returns
        /// false.
        /// </summary>
        private List<string> GetInstancesList()
        {
            List<string> retList = new List<string>();
            try
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server");
                if (reg != null)
                {
                    string[] iInstances = (string[]) reg.GetValue("InstalledInstances", new string[0]);
                    reg.Close();
                    retList.AddRange(iInstances);
                }
            }
            catch (Exception)
            {
            }
            return retList;
        }

        /// <summary>
        /// Queries the server only when a full list is requested or no company is configured.
        /// Otherwise it returns just the configured name without opening a connection.
        /// </summary>
        public List<String> GetCompaniesList(DatabaseInfo dbInfo, bool bFullList)
		{
            List<String> lCompanyNames = new List<String>();
            if (bFullList || dbInfo.dbCompanyName == null || dbInfo.dbCompanyName.Length == 0)
            {
                string sConnectionString = GetDbConnectionString(dbInfo, dbInfo.dbDatabase);
                // The connection is opened and disposed here, unlike the methods that take an
                // IDbConnection.
                using (SqlConnection conn = new SqlConnection(sConnectionString))
			    {
				    conn.Open();
				
				    SqlCommand cmd = new SqlCommand();
				    cmd.Connection = conn;
				
				    string sSql = "select Name from Company ";
				    cmd.CommandText = sSql;
				
				    SqlDataReader reader = null;
				    try
				    {
					    reader = cmd.ExecuteReader();
					    while (reader.Read())
					    {
						    string sCompanyName = (string)reader["Name"];
						    lCompanyNames.Add(sCompanyName);
					    }
				    }
				    catch (Exception)
				    {
					    throw;
				    }
				    finally
				    {
					    if (reader != null) { reader.Close(); }
					    cmd.Parameters.Clear();
				    }
			    }
            }
            else
            {
                lCompanyNames.Add(dbInfo.dbCompanyName);
            }
			return lCompanyNames;
		}

        public List<ObjDefData> GetObjectsList(DatabaseInfo dbInfo)
		{
            List<ObjDefData> objectList = new List<ObjDefData>();
            string sConnectionString = GetDbConnectionString(dbInfo, dbInfo.dbDatabase);
            using (SqlConnection conn = new SqlConnection(sConnectionString))
			{
				conn.Open();
				
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = conn;
				
				// The filter is assembled from the sync flags. For example, with unmodified
				// objects and tables both excluded, the query becomes "select * from Object  where
				// Modified<>0 and Type<>N", where N is (int)ObjType.Table. The values come from
				// flags and an enum, not from user text.
				string sSql = "select * from Object ";
				string sCondition = String.Empty;
				if (!dbInfo.navSyncUnmodifiedObjs) {
					sCondition += "Modified<>0";
				}
				if (!dbInfo.navSyncTableDataObjs) {
					if (sCondition.Length > 0) { sCondition += " and "; }
					sCondition += "Type<>" + (int) ObjType.TableData;
				}
				if (!dbInfo.navSyncTableObjs) {
					if (sCondition.Length > 0) { sCondition += " and "; }
					sCondition += "Type<>" + (int) ObjType.Table;
				}
				if (sCondition.Length > 0) {
					sSql += " where " + sCondition;
				}
				cmd.CommandText = sSql;
				
				SqlDataReader reader = null;
				try
				{
					reader = cmd.ExecuteReader();

					// GetFieldIndex throws if the result set has no BLOB Reference column, so the
					// query fails before any row is read.
					int iBlobFldIx = GetFieldIndex(reader, "BLOB Reference");
					
					while (reader.Read())
					{
						// Date and Time are separate columns. Each object's timestamp takes the
						// day from Date and the time of day from Time.
						DateTime dDate = (DateTime)reader["Date"];
						DateTime dTime = (DateTime)reader["Time"];

						ObjDefData od = new ObjDefData();
						od.ObjType = (ObjType) (int)reader["Type"];
						od.CompanyName = (String)reader["Company Name"];
						od.ObjID = (int)reader["ID"];
						od.ObjName = (String)reader["Name"];
						od.VersionList = (String)reader["Version List"];
                        od.LastModified = dDate.Date.Add(dTime.TimeOfDay);

						// Modified and Compiled are tinyint columns read as Byte. Any non-zero
						// value counts as true.
						od.IsModified = !((Byte)reader["Modified"] == 0);
						od.IsCompiled = !((Byte)reader["Compiled"] == 0);
						od.DbmTableNo = (int)reader["DBM Table No_"];
						od.BlobSize = (int)reader["BLOB Size"];

						objectList.Add(od);
					}
				}
				catch (Exception)
				{
					throw;
				}
				finally
				{
					if (reader != null) { reader.Close(); }
					cmd.Parameters.Clear();
				}
			}
			return objectList;
		}
		
		/// <summary>
		/// Matches on the full key (type, company, ID) and reports only whether at least one row
		/// came back.
		/// </summary>
		public bool IsObjectExist(IDbConnection dbConn, int iType, string sCompany, int iID)
		{
			bool bFound = false;

			SqlConnection conn = (SqlConnection) dbConn;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
				
			string sSql = "select ID from Object " +
					" where Type=@type and [Company Name]=@company and ID=@id";
			cmd.CommandText = sSql;
			cmd.Parameters.Add("@type", SqlDbType.Int).Value = iType;
			cmd.Parameters.Add("@company", SqlDbType.VarChar).Value = sCompany;
			cmd.Parameters.Add("@id", SqlDbType.Int).Value = iID;
				
			SqlDataReader reader = null;
			try
			{
				reader = cmd.ExecuteReader();
				if (reader.Read())
				{
					bFound = true;
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (reader != null) { reader.Close(); }
				cmd.Parameters.Clear();
			}
			
			return bFound;
		}

		/// <summary>
		/// Despite the name, this overload returns the ID of the first matching row, or 0 when none
		/// matches. The name is compared case-insensitively by applying upper to both sides.
		/// </summary>
		public int IsObjectExist(IDbConnection dbConn, int iType, string sCompany, String sObjName)
		{
			int iFoundObjId = 0;

			SqlConnection conn = (SqlConnection) dbConn;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
				
			string sSql = "select ID from Object " +
					" where Type=@type and [Company Name]=@company and upper(Name)=upper(@name)";
			cmd.CommandText = sSql;
			cmd.Parameters.Add("@type", SqlDbType.Int).Value = iType;
			cmd.Parameters.Add("@company", SqlDbType.VarChar).Value = sCompany;
			cmd.Parameters.Add("@name", SqlDbType.VarChar).Value = sObjName;
				
			SqlDataReader reader = null;
			try
			{
				reader = cmd.ExecuteReader();
				if (reader.Read())
				{
					iFoundObjId = (int) reader["ID"];
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (reader != null) { reader.Close(); }
				cmd.Parameters.Clear();
			}
			
			return iFoundObjId;
		}
		
		/// <summary>
		/// When the row is missing, returns null if bIgnoreIfMissing is set and throws otherwise.
		/// The result carries metadata only: BlobData and BlobHash stay unset.
		/// </summary>
		public ObjDefData CheckObjectData(IDbConnection dbConn, int iType, string sCompany, int iID, bool bIgnoreIfMissing)
		{
			// The cast requires a SqlConnection. Any other IDbConnection implementation throws
			// InvalidCastException here.
			SqlConnection conn = (SqlConnection) dbConn;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			
			string sSql = "select * from Object " +
					" where Type=@type and [Company Name]=@company and ID=@id";
			cmd.CommandText = sSql;
			cmd.Parameters.Add("@type", SqlDbType.Int).Value = iType;
			cmd.Parameters.Add("@company", SqlDbType.VarChar).Value = sCompany;
			cmd.Parameters.Add("@id", SqlDbType.Int).Value = iID;
			
			SqlDataReader reader = null;
			try
			{
				reader = cmd.ExecuteReader();
				// An empty result is the only case in which bIgnoreIfMissing matters. Errors
				// raised by the query itself are always rethrown.
				if (!reader.Read())
				{
                    if (bIgnoreIfMissing)
                    {
                        return null;
                    }
                    else
                    {
                        throw new Exception("Object not found in the database - company: '" + sCompany + "', type: " + iType + ", ID: " + iID);
                    }
				}

				DateTime dDate = (DateTime)reader["Date"];
				DateTime dTime = (DateTime)reader["Time"];
				
				// The BLOB column is located and read, but its bytes are not stored in the result.
				int iBlobFldIx = GetFieldIndex(reader, "BLOB Reference");
				GetBlobData(reader, iBlobFldIx);

                ObjDefData od = new ObjDefData();
                // Type, company and ID are copied from the arguments rather than from the row,
                // because the where clause already fixes them.
                od.ObjType = (ObjType)iType;
                od.CompanyName = sCompany;
                od.ObjID = iID;
                od.ObjName = (string)reader["Name"];
                od.VersionList = (string)reader["Version List"];
                od.BlobSize = (int)reader["BLOB Size"];
                od.IsModified = !((Byte)reader["Modified"] == 0);
                od.IsCompiled = !((Byte)reader["Compiled"] == 0);
                od.DbmTableNo = (int)reader["DBM Table No_"];
                od.LastModified = dDate.Date.Add(dTime.TimeOfDay);

                return od;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (reader != null) { reader.Close(); }
				cmd.Parameters.Clear();
			}
		}
		
		/// <summary>
		/// Unlike CheckObjectData, this method always throws when the row is missing, and it fills
		/// both BlobData and its hash.
		/// </summary>
		public ObjDefData LoadObjectData(IDbConnection dbConn, int iType, string sCompany, int iID)
		{
			SqlConnection conn = (SqlConnection) dbConn;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			
			string sSql = "select * from Object " +
					" where Type=@type and [Company Name]=@company and ID=@id";
			cmd.CommandText = sSql;
			cmd.Parameters.Add("@type", SqlDbType.Int).Value = iType;
			cmd.Parameters.Add("@company", SqlDbType.VarChar).Value = sCompany;
			cmd.Parameters.Add("@id", SqlDbType.Int).Value = iID;
			
			SqlDataReader reader = null;
			try
			{
				reader = cmd.ExecuteReader();
				if (!reader.Read())
				{
					throw new Exception("Object not found in database: " + iType + " / " + sCompany + " / " + iID);
				}

				int iBlobFldIx = GetFieldIndex(reader, "BLOB Reference");
				// A NULL BLOB becomes an empty array, so BlobHash is still computed, over zero
				// bytes.
				byte[] blob = GetBlobData(reader, iBlobFldIx);
				
				DateTime dDate = (DateTime)reader["Date"];
				DateTime dTime = (DateTime)reader["Time"];
				
				ObjDefData od = new ObjDefData();
				od.ObjType = (ObjType) iType;
				od.CompanyName = sCompany;
				od.ObjID = iID;
				od.ObjName = (string)reader["Name"];
				od.VersionList = (string)reader["Version List"];
				od.LastModified = dDate.Date.Add(dTime.TimeOfDay);
				od.BlobData = blob;
				// BlobSize comes from the stored column, not from blob.Length, so the two can
				// differ if the row is inconsistent.
				od.BlobHash = HashUtils.ComputeHash(blob);
				od.BlobSize = (int)reader["BLOB Size"];
				od.IsModified = !((Byte)reader["Modified"] == 0);
                od.IsCompiled = !((Byte)reader["Compiled"] == 0);
				od.DbmTableNo = (int)reader["DBM Table No_"];

				return od;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (reader != null) { reader.Close(); }
				cmd.Parameters.Clear();
			}
		}
		
		/// <summary>
		/// Performs two round trips on the same connection: an existence check on the key, then an
		/// insert or an update. Both statements use the same parameter set.
		/// </summary>
		public void SaveObject(IDbConnection dbConn, ObjDefData obj)
		{
			SqlConnection conn = (SqlConnection) dbConn;
			
			string sSql = string.Empty;
			if (!IsObjectExist(dbConn, (int) obj.ObjType, obj.CompanyName, obj.ObjID)) {
				sSql = "insert into Object" +
						"(Type, [Company Name], ID, Name, [Version List], [DBM Table No_], [BLOB Reference], [BLOB Size], Modified, Compiled, [Date], [Time]) " +
						" values(@type, @company, @id, @name, @version, @tableno, @blob, @size, @modified, @compiled, @date, @time)";
			} else {
				sSql = "update Object set " +
						"Name=@name, [Version List]=@version, [DBM Table No_]=@tableno," +
						"   [BLOB Reference]=@blob, [BLOB Size]=@size, Modified=@modified, Compiled=@compiled, [Date]=@date, [Time]=@time" +
						" where Type=@type and [Company Name]=@company and ID=@id";
			}

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			cmd.CommandText = sSql;
			
			cmd.Parameters.Add("@name", SqlDbType.VarChar, 30).Value = obj.ObjName;
			cmd.Parameters.Add("@version", SqlDbType.VarChar, 80).Value = obj.VersionList;
			cmd.Parameters.Add("@tableno", SqlDbType.Int).Value = obj.DbmTableNo;
			// obj.BlobData must not be null, because its Length sets the parameter size.
			cmd.Parameters.Add("@blob", SqlDbType.Image, obj.BlobData.Length).Value = obj.BlobData;
			cmd.Parameters.Add("@size", SqlDbType.Int).Value = obj.BlobSize;
			cmd.Parameters.Add("@modified", SqlDbType.TinyInt).Value = (obj.IsModified ? 1 : 0);
			cmd.Parameters.Add("@compiled", SqlDbType.TinyInt).Value = (obj.IsCompiled ? 1 : 0);
            // The Date column gets only the day part, at midnight.
            cmd.Parameters.Add("@date", SqlDbType.DateTime).Value = obj.LastModified.Date;
			SqlParameter ptime = cmd.Parameters.Add("@time", SqlDbType.DateTime);
            // The Time column stores the time of day on the fixed base day held in baseDateTime.
            // For example, a LastModified at 14:30:05 is saved as that base day at 14:30:05, which
            // the readers split apart again via TimeOfDay.
            DateTime baseDateTime = new DateTime(1754, 1, 1, 0, 0, 0);
            ptime.Value = baseDateTime.Add(obj.LastModified.TimeOfDay);
			
			// The key parameters are added for both statements. The insert uses them as values,
			// and the update uses them in its where clause.
			cmd.Parameters.Add("@type", SqlDbType.Int).Value = obj.ObjType;
			cmd.Parameters.Add("@company", SqlDbType.VarChar).Value = obj.CompanyName;
			cmd.Parameters.Add("@id", SqlDbType.Int).Value = obj.ObjID;
			
			try
			{
				// An update that matched no row returns 0 and is turned into an exception, so a
				// row deleted between the check and the write is reported.
				int iRowsDone = cmd.ExecuteNonQuery();
				if (iRowsDone == 0)
				{
					throw new Exception("Couldn't save object: " + obj.ToString());
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				cmd.Parameters.Clear();
			}
		}
		
		/// <summary>
		/// Rewrites the row's key columns (company and ID) along with its name and version in
		/// place, so the same object is then found under the new key. Throws when no row matches
		/// the old key.
		/// </summary>
		public void RenameObject(IDbConnection dbConn, int iType, string sCompany, int iID, string sRenToCompany, int iRenToID, string sRenToName, string sRenToVersion)
		{
			SqlConnection conn = (SqlConnection) dbConn;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			
			string sSql = "update Object set " +
					"[Company Name]=@renamecompany, ID=@renameid, Name=@renamename, [Version List]=@renameversion" +
					" where Type=@type and [Company Name]=@company and ID=@id";
			cmd.CommandText = sSql;
			
			cmd.Parameters.Add("@renamecompany", SqlDbType.VarChar, 30).Value = sRenToCompany;
			cmd.Parameters.Add("@renameid", SqlDbType.Int).Value = iRenToID;
			cmd.Parameters.Add("@renamename", SqlDbType.VarChar, 30).Value = sRenToName;
			cmd.Parameters.Add("@renameversion", SqlDbType.VarChar, 80).Value = sRenToVersion;

			cmd.Parameters.Add("@type", SqlDbType.Int).Value = iType;
			cmd.Parameters.Add("@company", SqlDbType.VarChar, 30).Value = sCompany;
            cmd.Parameters.Add("@id", SqlDbType.Int).Value = iID;
			
			try
			{
				int iRowsDone = cmd.ExecuteNonQuery();
				if (iRowsDone == 0)
				{
					throw new Exception("Couldn't rename object: " + iType + " / " + sCompany + " / " + iID);
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				cmd.Parameters.Clear();
			}
		}
		
		/// <summary>
		/// Deletes the single row for the key. Throws when nothing was deleted, so a missing object
		/// is an error rather than a silent no-op.
		/// </summary>
		public void DeleteObject(IDbConnection dbConn, int iType, string sCompany, int iID)
		{
			SqlConnection conn = (SqlConnection) dbConn;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			
			string sSql = "delete from Object" +
					" where Type=@type and [Company Name]=@company and ID=@id";
			cmd.CommandText = sSql;
			
			cmd.Parameters.Add("@type", SqlDbType.Int).Value = iType;
			cmd.Parameters.Add("@company", SqlDbType.VarChar).Value = sCompany;
			cmd.Parameters.Add("@id", SqlDbType.Int).Value = iID;
			
			try
			{
				int iRowsDone = cmd.ExecuteNonQuery();
				if (iRowsDone == 0)
				{
					throw new Exception("Couldn't delete object: " + iType + " / " + sCompany + " / " + iID);
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				cmd.Parameters.Clear();
			}
		}

		// --------------------------------------------------------------------------------------
		// -------------  private stuff:  -----------------------------------------------------
		// --------------------------------------------------------------------------------------
	
		private int GetFieldIndex(SqlDataReader reader, String sFldName)
		{
			int iFieldCount = reader.FieldCount;
			for (int i = 0; i < iFieldCount; i++)
			{
				String sCurFldName = reader.GetName(i);
				if (sCurFldName.Equals(sFldName, StringComparison.CurrentCultureIgnoreCase))
				{
					return i;
				}
			}
			throw new Exception("Field '" + sFldName + "' not found in result-set!");
		}

		/// <summary>
		/// Copies the column into memory in chunks of 1000 bytes. A chunk shorter than the buffer
		/// ends the loop. For example, 2500 bytes are read as 1000, 1000 and 500, giving a total of
		/// 2500. Exactly 2000 bytes are read as 1000, 1000 and 0, giving a total of 2000.
		/// </summary>
		private byte[] GetBlobData(SqlDataReader reader, int iFldIndex)
		{
			// NULL is mapped to an empty array, so callers never receive null.
			if (reader.IsDBNull(iFldIndex))
			{
				return new byte[0];
			}

            MemoryStream ms = new MemoryStream();
			int BUFFER_SIZE = 1000;
			byte[] buffer = new byte[BUFFER_SIZE];
			long iOffset = 0;
			long iLen = reader.GetBytes(iFldIndex, iOffset, buffer, 0, BUFFER_SIZE);
			while (iLen == BUFFER_SIZE)
			{
    			ms.Write(buffer, 0, (int)iLen);
				ms.Flush();
				
			    iOffset += BUFFER_SIZE;
			    iLen = reader.GetBytes(iFldIndex, iOffset, buffer, 0, BUFFER_SIZE);
			}
			// Writes the final partial chunk, which may be empty when the length is an exact
			// multiple of the buffer.
			ms.Write(buffer, 0, (int)iLen);
			ms.Flush();
			
			long iTotalLen = iOffset + iLen;
			byte[] blobData = new byte[iTotalLen];
			// GetBuffer can return an array larger than what was written, so only iTotalLen bytes
			// are copied out.
			Array.Copy(ms.GetBuffer(), blobData, iTotalLen);

			return blobData;
		}
	}
}

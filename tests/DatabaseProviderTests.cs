/*
 * Drives the default database provider against a new SqlServerStub in each test. Open builds the
 * connection string for a chosen database, or for none, and opens it; the caller owns and disposes
 * the connection. The tests cover the login check, the database and company lists, object listing
 * under the sync flags, reading an object with its BLOB, and a save, update, rename and delete
 * round trip. The sample database fixes the expected values, such as six objects under default
 * flags and a 2500-byte table BLOB.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.database.providers;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class DatabaseProviderTests
	{
		private static IDatabaseProvider GetProvider()
		{
			return DatabaseProviderFactory.GetDatabaseProviderByDescrName(DatabaseProviderFactory.GetDefaultDatabaseProviderName());
		}

		private static IDbConnection Open(IDatabaseProvider provider, DatabaseInfo dbInfo, string sDatabase)
		{
			IDbConnection conn = provider.GetDbConnecttion(provider.GetDbConnectionString(dbInfo, sDatabase));
			conn.Open();
			return conn;
		}

		[Fact]
		public void CheckIfConnectionIsOK_LogsInAndRejectsWrongPassword()
		{
			using (SqlServerStub stub = SqlServerStub.Start())
			{
				DatabaseInfo dbInfo = stub.CreateDatabaseInfo();
				// Returns without throwing for the stub's own credentials.
				GetProvider().CheckIfConnectionIsOK(dbInfo, dbInfo.dbDatabase);

				dbInfo.dbPass = "wrong";
				// A wrong password surfaces as the server's SqlException with a login failure
				// message.
				SqlException ex = Assert.Throws<SqlException>(() => GetProvider().CheckIfConnectionIsOK(dbInfo, dbInfo.dbDatabase));
				Assert.Contains("Login failed", ex.Message);
			}
		}

		[Fact]
		public void GetDatabaseNames_ListsDatabasesWithoutChosenDatabase()
		{
			using (SqlServerStub stub = SqlServerStub.Start())
			using (IDbConnection conn = Open(GetProvider(), stub.CreateDatabaseInfo(), ""))
			{
				// An empty database name connects without choosing one, and the list holds exactly
				// the sample database.
				Assert.Equal(new List<string> { SqlServerStub.DATABASE }, GetProvider().GetDatabaseNames(conn));
			}
		}

		[Fact]
		public void GetCompaniesList_QueriesOnlyForFullListOrNoCompany()
		{
			using (SqlServerStub stub = SqlServerStub.Start())
			{
				DatabaseInfo dbInfo = stub.CreateDatabaseInfo();
				// With no company configured the provider returns both companies of the database;
				// OrderBy makes their order irrelevant.
				Assert.Equal(new[] { "Alpha Trading", "Beta Services" }, GetProvider().GetCompaniesList(dbInfo, false).OrderBy(s => s));

				dbInfo.dbCompanyName = "Configured";
				// A configured company comes back alone; passing true still gives both companies
				// of the database.
				Assert.Equal(new List<string> { "Configured" }, GetProvider().GetCompaniesList(dbInfo, false));
				Assert.Equal(2, GetProvider().GetCompaniesList(dbInfo, true).Count);
			}
		}

		[Fact]
		public void GetObjectsList_HonoursSyncFlags()
		{
			using (SqlServerStub stub = SqlServerStub.Start())
			{
				DatabaseInfo dbInfo = stub.CreateDatabaseInfo();
				// Defaults: unmodified objects and tables, no table data.
				List<ObjDefData> alObjs = GetProvider().GetObjectsList(dbInfo);
				Assert.Equal(6, alObjs.Count);
				Assert.DoesNotContain(alObjs, o => o.ObjType == ObjType.TableData);

				// Table data on, tables and unmodified objects off.
				dbInfo.navSyncUnmodifiedObjs = false;
				dbInfo.navSyncTableDataObjs = true;
				dbInfo.navSyncTableObjs = false;
				alObjs = GetProvider().GetObjectsList(dbInfo);
				// Keys read type/company/ID, so only the table-data entry carries a company, such
				// as 0/Beta Services/3.
				Assert.Equal(new[] { "0/Beta Services/3", "3//50000", "5//1" },
					alObjs.Select(o => (int)o.ObjType + "/" + o.CompanyName + "/" + o.ObjID).OrderBy(s => s));

				// The report's metadata and its 2-byte BLOB size come with the listing.
				ObjDefData od = alObjs.Single(o => o.ObjType == ObjType.Report);
				Assert.Equal("Stub Report", od.ObjName);
				Assert.Equal(new DateTime(2024, 3, 3, 11, 45, 30), od.LastModified);
				Assert.True(od.IsModified);
				Assert.False(od.IsCompiled);
				Assert.Equal(2, od.BlobSize);
			}
		}

		[Fact]
		public void LoadObjectData_ReadsMetadataAndBlob()
		{
			using (SqlServerStub stub = SqlServerStub.Start())
			using (IDbConnection conn = Open(GetProvider(), stub.CreateDatabaseInfo(), SqlServerStub.DATABASE))
			{
				ObjDefData od = GetProvider().LoadObjectData(conn, (int)ObjType.Codeunit, "", 1);
				Assert.Equal("ApplicationManagement", od.ObjName);
				Assert.Equal("NAVW15.00,STUB1.00", od.VersionList);
				Assert.Equal(new DateTime(2024, 3, 4, 12, 0, 0), od.LastModified);
				Assert.Equal(new byte[] { 0x51, 0x52, 0x53, 0x54 }, od.BlobData);
				// BlobHash equals HashUtils.ComputeHash over the loaded bytes.
				Assert.Equal(HashUtils.ComputeHash(od.BlobData), od.BlobHash);

				// Read in chunks of 1000 bytes.
				Assert.Equal(2500, GetProvider().LoadObjectData(conn, (int)ObjType.Table, "", 50000).BlobData.Length);
			}
		}

		[Fact]
		public void SaveRenameDelete_RoundTrip()
		{
			using (SqlServerStub stub = SqlServerStub.Start())
			using (IDbConnection conn = Open(GetProvider(), stub.CreateDatabaseInfo(), SqlServerStub.DATABASE))
			{
				IDatabaseProvider provider = GetProvider();
				ObjDefData od = new ObjDefData();
				od.ObjType = ObjType.Codeunit;
				od.CompanyName = "";
				od.ObjID = 50100;
				od.ObjName = "New Codeunit";
				od.VersionList = "T1";
				od.LastModified = new DateTime(2024, 5, 6, 7, 8, 9);
				od.IsModified = true;
				// 2000 bytes of i mod 256, so a lost or reordered byte in the round trip would
				// show.
				od.BlobData = Enumerable.Range(0, 2000).Select(i => (byte)i).ToArray();
				od.BlobSize = 2000;
				provider.SaveObject(conn, od);

				// The second save takes the update branch.
				od.VersionList = "T2";
				provider.SaveObject(conn, od);
				ObjDefData odLoaded = provider.LoadObjectData(conn, (int)ObjType.Codeunit, "", 50100);
				Assert.Equal("T2", odLoaded.VersionList);
				Assert.Equal(od.LastModified, odLoaded.LastModified);
				Assert.Equal(od.BlobData, odLoaded.BlobData);
				Assert.True(odLoaded.IsModified);
				Assert.False(odLoaded.IsCompiled);

				// Rename moves the row to ID 50101 with a new name and version list; the old ID no
				// longer exists.
				provider.RenameObject(conn, (int)ObjType.Codeunit, "", 50100, "", 50101, "Renamed", "T3");
				Assert.False(provider.IsObjectExist(conn, (int)ObjType.Codeunit, "", 50100));
				Assert.Equal("Renamed", provider.LoadObjectData(conn, (int)ObjType.Codeunit, "", 50101).ObjName);

				provider.DeleteObject(conn, (int)ObjType.Codeunit, "", 50101);
				// A missing object throws a plain Exception on load and on delete; Assert.Throws
				// needs that exact type.
				Assert.Throws<Exception>(() => provider.LoadObjectData(conn, (int)ObjType.Codeunit, "", 50101));
				Assert.Throws<Exception>(() => provider.DeleteObject(conn, (int)ObjType.Codeunit, "", 50101));
			}
		}
	}
}

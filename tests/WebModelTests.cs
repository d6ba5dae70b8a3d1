/*
 * Tests the web model path. Object lists are read from a SqlServerStub database, packed and
 * encrypted, then sent to the web service through the WebServicesStub class fixture, which acts as
 * the proxy. The returned model is then decrypted and unpacked. Other tests cover opening a model
 * with random data kept in the settings, cancelling the object list, decrypting with the wrong
 * random data, and handing a file to the mail client. Each test works in its own folder under
 * UserProfile, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.service.modeler;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using melremex.navrepo.webmodel;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Needs stubs/navclient and stubs/mapi32 in LD_LIBRARY_PATH.
	/// </summary>
	public class WebModelTests : IClassFixture<WebServicesStub>, IDisposable
	{
		/// <summary>
		/// Given by xunit through IClassFixture and shared by every test in this class.
		/// </summary>
		private WebServicesStub stub;
		private string sDir = Path.Combine(TestEnvironment.UserProfile, "webmodel-" + Guid.NewGuid().ToString("N"));

		public WebModelTests(WebServicesStub stub)
		{
			this.stub = stub;
			Directory.CreateDirectory(sDir);
		}

		public void Dispose()
		{
			Directory.Delete(sDir, true);
		}

		/// <summary>
		/// The steps of PrepareDataDialog's two workers: objects and table texts of the database, the
		/// encrypted package, the service's model, decrypted and unpacked.
		/// </summary>
		[Fact]
		public void CreateWebModel_GivesIndexOfObjects_WithPagesOfExportedTables()
		{
			using (SqlServerStub sql = SqlServerStub.Start())
			{
				DatabaseInfo dbInfo = sql.CreateDatabaseInfo();
				Environment.SetEnvironmentVariable("NAVCLIENT_SERVER", dbInfo.dbServer);
				Environment.SetEnvironmentVariable("NAVCLIENT_DATABASE", dbInfo.dbDatabase);
				Environment.SetEnvironmentVariable("NAVCLIENT_DB_FILE", Path.Combine(sql.DataDir, SqlServerStub.DATABASE + ".db"));
				BackgroundWorker worker = new BackgroundWorker();
				worker.WorkerReportsProgress = true;

				List<ObjNumNameData> all = ObjNumNameMgr.GetObjectsList(dbInfo, worker);
				string sTablesFile = Path.Combine(sDir, "Tables.txt");
				// ExportObjectsList returns its errors, so an empty list means every object was
				// exported.
				Assert.Empty(PrepareDataMgr.ExportObjectsList(dbInfo, worker, sTablesFile, 1, ObjNumNameMgr.GetObjectsOfType(all, 1)));
				List<string> alFiles = new List<string> { sTablesFile, ObjNumNameMgr.SaveObjectsXml(sDir, all, dbInfo.dbDatabase, "") };
				string sDataFile = Path.Combine(sDir, "NAV.dat");
				PrepareDataMgr.ZipDataFiles(sDataFile, sDir, alFiles, worker, null);
				// Returns the random data needed later to decrypt the service's reply; the
				// encryption also leaves a .key file next to the data file, which is sent along
				// below.
				byte[] rgbRandomData = CryptoTools.EncryptDataFile(sDataFile);

				WebModeler modeler = new WebModeler();
				modeler.Proxy = new WebProxy(stub.ProxyUri);
				string sModelFile = Path.Combine(sDir, "WebModel.dat");
				// The model bytes that come back are still encrypted, so they are decrypted with
				// this package's random data before unpacking.
				File.WriteAllBytes(sModelFile, modeler.CreateWebModel1(File.ReadAllBytes(sDataFile), File.ReadAllBytes(sDataFile + ".key")));
				CryptoTools.DecryptDataFile(sModelFile, rgbRandomData);
				string sExportDir = Path.Combine(sDir, "model");
				PrepareDataMgr.UnzipDataFiles(sModelFile, sExportDir, worker, null);

				string sIndex = File.ReadAllText(Path.Combine(sExportDir, "index.html"));
				Assert.Contains("<a href=\"Table_50000.html\">50000 Stub Setup</a>", sIndex);
				Assert.Contains("<li>21 Customer Card</li>", sIndex);
				// The text after the table page's first <pre> tag must start with the object's own
				// text.
				Assert.StartsWith("OBJECT Table 50000 Stub Setup", File.ReadAllText(Path.Combine(sExportDir, "Table_50000.html")).Split(new[] { "<pre>" }, 2, StringSplitOptions.None)[1]);
			}
		}

		/// <summary>
		/// Import Web Model File: a model that came some other way opens with the random data that
		/// Prepare Data left in the settings, in a later session too.
		/// </summary>
		[Fact]
		public void ImportModelFile_OpensWithRandomDataStoredBySettings()
		{
			BackgroundWorker worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			string sDataFile = Path.Combine(sDir, "NAV.dat");
			List<string> alFiles = new List<string> { ObjNumNameMgr.SaveObjectsXml(sDir, new List<ObjNumNameData>(), "NAV", "") };
			PrepareDataMgr.ZipDataFiles(sDataFile, sDir, alFiles, worker, null);
			ClientSettings.LoadSettings();
			// The random data is stored in the settings as Base64 and saved, then read back after
			// a reload, as a later session would do.
			AppSettings.PrepFileRndData = Convert.ToBase64String(CryptoTools.EncryptDataFile(sDataFile));
			ClientSettings.SaveSettings();
			WebModeler modeler = new WebModeler();
			modeler.Proxy = new WebProxy(stub.ProxyUri);
			string sModelFile = Path.Combine(sDir, "received.dat");
			File.WriteAllBytes(sModelFile, modeler.CreateWebModel1(File.ReadAllBytes(sDataFile), File.ReadAllBytes(sDataFile + ".key")));

			ClientSettings.LoadSettings();
			CryptoTools.DecryptDataFile(sModelFile, Convert.FromBase64String(AppSettings.PrepFileRndData));
			PrepareDataMgr.UnzipDataFiles(sModelFile, Path.Combine(sDir, "model"), worker, null);
			Assert.Contains("<title>NAV </title>", File.ReadAllText(Path.Combine(sDir, "model", "index.html")));
		}

		[Fact]
		public void GetObjectsList_StopsWhenCancelled()
		{
			using (SqlServerStub sql = SqlServerStub.Start())
			{
				BackgroundWorker worker = new BackgroundWorker();
				worker.WorkerSupportsCancellation = true;
				// Cancellation is requested before the call, so GetObjectsList is expected to
				// throw OperationCanceledException instead of returning a list.
				worker.CancelAsync();
				Assert.Throws<OperationCanceledException>(() => ObjNumNameMgr.GetObjectsList(sql.CreateDatabaseInfo(), worker));
			}
		}

		[Fact]
		public void DecryptDataFile_RestoresData_OnlyWithItsRandomData()
		{
			string sFile = Path.Combine(sDir, "data.dat");
			// 100 bytes: the last keystream block is used in part.
			byte[] rgbData = new byte[100];
			new Random(1).NextBytes(rgbData);
			File.WriteAllBytes(sFile, rgbData);
			byte[] rgbRandomData = CryptoTools.EncryptDataFile(sFile);
			File.Copy(sFile, sFile + ".copy");

			CryptoTools.DecryptDataFile(sFile, rgbRandomData);
			Assert.Equal(rgbData, File.ReadAllBytes(sFile));
			// With random data other than its own, decryption must throw rather than return other
			// bytes.
			Assert.Throws<CryptographicException>(() => CryptoTools.DecryptDataFile(sFile + ".copy", new byte[32]));
		}

		[Fact]
		public void SendMail_HandsDataFileToMailClient()
		{
			string sOutbox = Path.Combine(sDir, "outbox");
			Directory.CreateDirectory(sOutbox);
			Environment.SetEnvironmentVariable("MAPI_OUTBOX", sOutbox);
			string sFile = Path.Combine(sDir, "NAV.dat");
			File.WriteAllBytes(sFile, new byte[] { 1, 2, 3 });

			// SendMail is expected to return 0. The test then expects the message as a .txt file
			// and the attachment under a "-NAV.dat" name in the MAPI_OUTBOX folder.
			Assert.Equal(0, SendDataByEmailDialog.SendMail(IntPtr.Zero, "support@example.com", "Web model data", "Attached.", sFile));
			string sMessage = File.ReadAllText(Directory.GetFiles(sOutbox, "*.txt")[0]);
			Assert.Contains("To: support@example.com <SMTP:support@example.com>\nSubject: Web model data\nAttachment: NAV.dat\n\nAttached.", sMessage);
			Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Directory.GetFiles(sOutbox, "*-NAV.dat")[0]));
		}
	}
}

using System;
using System.IO;
using System.Net;

namespace melremex.navrepo.webupdater
{
	/// <summary>
	/// Downloads one URL into a file in a directory on the calling thread, raising start, progress
	/// and completion events along the way. A cancel is requested by setting IsDownloadCanceled
	/// from another thread.
	/// </summary>
	internal class FileDownloader
	{
		internal delegate void _delDownloadStarting(FileDownloader thread);
		internal delegate void _delDownloadProgressChanged(FileDownloader thread, int progressPercent, long sizeDownload, long sizeFile );
		internal delegate void _delDownloadCompleted(FileDownloader thread, bool isSuccess );
		internal event _delDownloadStarting DownloadStarting;
		internal event _delDownloadProgressChanged DownloadProgressChanged;
		internal event _delDownloadCompleted DownloadCompleted;
		private string _DocumentUrl = string.Empty;
		private string _DirectoryPath = string.Empty;
		private bool _IsDownloading = false;
		private bool _IsDownloadSuccessful = false;
		private bool _IsDownloadCanceled = false;
		private long	_DownloadedSize = 0;
		private long	_DownloadFileSize = 0;
		private int	_DownloadPercent = 0;
        private string proxyUri = string.Empty; 
		
		internal FileDownloader(string documentUrl, string directory) 
		{
			_DocumentUrl = documentUrl;
			_DirectoryPath = directory;
		}

        internal string ProxyUri
        {
            get { return proxyUri; }
            set { proxyUri = value; }
        }

		/// <summary>
		/// Blocks until the download ends. Returns the file path, or an empty string after an error
		/// or a cancel. Only a missing URL or directory throws; other errors are logged and
		/// reported through DownloadCompleted(false).
		/// </summary>
		internal string StartDownload()
		{
			// verify
			if (_DocumentUrl == null || _DocumentUrl.Length==0) 
			{
				throw new ArgumentException("Please supply a document url.");
			}
			if (_DirectoryPath == null || _DirectoryPath.Length == 0) 
			{
				throw new ArgumentException("Please supply a directory.");
			}

			// notify the beginning of this download
			if (DownloadStarting!=null)
			{
				DownloadStarting(this);
			}


			// begin download
			_IsDownloading = true;
			_IsDownloadSuccessful = false;
			Stream srm = null;
			FileStream fstrmTarget = null;

			try 
			{
                // Create a file 
                string sFilePath = _DirectoryPath + System.IO.Path.DirectorySeparatorChar + FileName;
                // Only the local file name is decoded, and only for spaces: ".../my%20file.zip" is
                // saved as "my file.zip", while the request keeps the encoded URL.
                sFilePath = sFilePath.Replace("%20", " ");
				// Create a stream for the document
                IWebProxy proxy = null;
                if (ProxyUri != null && ProxyUri.Length > 0)
                {
                    // The second argument makes local addresses bypass the proxy.
                    proxy = new WebProxy(ProxyUri, true);
                    proxy.Credentials = CredentialCache.DefaultCredentials;
                }
				HttpWebRequest myReq = (HttpWebRequest) WebRequest.Create(_DocumentUrl);
                if (proxy != null)
                {
                    myReq.Proxy = proxy;
                }
				HttpWebResponse myResponse = (HttpWebResponse) myReq.GetResponse ();
				// Any status other than 200, such as 204, counts as a failure.
				if (myResponse.StatusCode != HttpStatusCode.OK) 
				{
					throw new Exception("Invalid URL response (status " + myResponse.StatusCode.ToString() + "): "+_DocumentUrl);
				}
				srm = myResponse.GetResponseStream ();
				// ContentLength is -1 when the response gives no length. ReadFully then reads to
				// the end of the stream and the percentage stays 0.
				_DownloadFileSize = myResponse.ContentLength;
				_DownloadedSize = 0;
				_DownloadPercent = 0;
				fstrmTarget = new FileStream( sFilePath, FileMode.Create, FileAccess.Write );

				// cache the document
				ReadFully (srm, _DownloadFileSize, fstrmTarget);
				fstrmTarget.Close();
				fstrmTarget = null;
				srm.Close();
				srm = null;

				// successful
				_IsDownloadSuccessful = true;
				_IsDownloading = false;

				// If the user previously attempted to cancel this download for some reason the
				// download might have been completed before we attempted to cancel. In that case
				// we need to make this download as unsuccessful
				if (_IsDownloadCanceled) 
				{
					_IsDownloadSuccessful = false;
					// delete the file associated to the download
					if (sFilePath.Length > 0 && 
						File.Exists(sFilePath))
					{
						File.Delete(sFilePath);
					}
					// Emptied so the caller receives "" as for any other failure.
					sFilePath = string.Empty;
				}

				// notify listeners of the successful download
				if (DownloadCompleted!=null)
				{
					DownloadCompleted(this, IsDownloadSuccessful);
				}
                // return the path to the downloaded file
                return sFilePath;
			}
			catch (Exception ex) 
			{
                melremex.navrepo.tools.Globals.LogError(ex);
				// notify of unsuccessful download
				_IsDownloading = false;
				_IsDownloadSuccessful = false;
				if (DownloadCompleted!=null)
				{
					DownloadCompleted(this, false);
				}
			}
			finally 
			{
				// close handles
				if (fstrmTarget!=null) 
				{
					fstrmTarget.Close();
				}
				fstrmTarget = null;
				if (srm!=null) 
				{
					srm.Close();
				}
				srm = null;
			}
            return string.Empty;
		}

		/// <summary>
		/// Copies in 32 KB chunks, stopping at the end of the stream or once the declared length is
		/// reached, whichever comes first. A cancel ends the copy after the current chunk and skips
		/// the final progress event; StartDownload then deletes the file.
		/// </summary>
		internal void ReadFully (Stream stream, long length, FileStream fstream) 
		{
			int bufferSize = 32768;
			byte[] bytes = new byte[bufferSize];
			int totalBytesRead = 0;
			int bytesRead = 0;
			while ((_DownloadFileSize < 0 || _DownloadedSize < _DownloadFileSize) && (bytesRead = stream.Read(bytes, 0, bytes.Length)) > 0)
			{
				// totalBytesRead is an int, so a count past 2,147,483,647 bytes wraps negative.
				totalBytesRead += bytesRead;
				fstream.Write (bytes, 0, bytesRead);
				_DownloadedSize = totalBytesRead;
				// Multiplied in long before dividing, so 49152 of 98304 bytes gives 50 rather than
				// 0.
				_DownloadPercent = _DownloadFileSize>0 ? (int) ((_DownloadedSize*100)/_DownloadFileSize) : 0;
				// notify progress
				if (DownloadProgressChanged!=null)
				{
					DownloadProgressChanged(this, _DownloadPercent, _DownloadedSize, _DownloadFileSize);
				}
				// allow the user to request the termination of this thread
				if (_IsDownloadCanceled)
				{
					// cancelled - bail out 
					return;
				}
			}
			// finished download 
			_DownloadedSize = totalBytesRead;
			_DownloadPercent = _DownloadFileSize>0 ? (int) ((_DownloadedSize*100)/_DownloadFileSize) : 0;
			// notify progress
			if (DownloadProgressChanged!=null)
			{
				DownloadProgressChanged(this, _DownloadPercent, _DownloadedSize, _DownloadFileSize);
			}
		}


		/// <summary>
		/// Returns the filename from the document URL. For example, 
		/// calling this method on a URL ending in "/pic2.gif" would 
		/// return "pic2.gif". This is used internally to generate 
		/// the filename while caching.
		/// </summary>
		internal string FileName
		{
			get
			{
				if (_DocumentUrl == null || _DocumentUrl.Length==0) 
				{
					throw new ArgumentException("Please supply a document url.");
				}
				// Takes the text after the last "/". A URL without a slash is used whole, one
				// ending in "/" gives "", and a query string is kept, e.g. "f.zip?x=1".
				int startPos = this._DocumentUrl.LastIndexOf("/") + 1;
				int subLen = this._DocumentUrl.Length - startPos;
				string fileName = this._DocumentUrl.Substring(startPos, subLen);
				return fileName;
			}
		}

		/// <summary>
		/// Tells client is this object is currently in the process 
		/// of downloading a document or not.
		/// </summary>
		internal bool IsDownloading
		{
			get 
			{
				return _IsDownloading;
			}
		}

		/// <summary>
		/// Tells client if the last attempt to download a document 
		/// succeeded or not.
		/// </summary>
		internal bool IsDownloadSuccessful
		{
			get 
			{
				return _IsDownloadSuccessful;
			}
		}

		/// <summary>
		/// Retruns the size that has been downloaded 
		/// </summary>
		internal long DownloadedSize
		{
			get 
			{
				return _DownloadedSize;
			}
		}

		/// <summary>
		/// Retruns the size of the file to be downloaded
		/// </summary>
		internal long DownloadFileSize
		{
			get 
			{
				return _DownloadFileSize;
			}
		}

		/// <summary>
		/// Retruns the percentage that has been downloaded 
		/// </summary>
		internal int DownloadPercent
		{
			get 
			{
				return _DownloadPercent;
			}
		}

		internal bool IsDownloadCanceled
		{
			get 
			{
				return _IsDownloadCanceled;
			}
			set 
			{
				_IsDownloadCanceled = value;
			}
		}

		/// <summary>
		/// Downloads &lt;base&gt;.dat, or &lt;base&gt;_5.dat when bPeSpecific, into the temp
		/// directory, returns its text and deletes the file. Returns "" when the download fails or
		/// is cancelled.
		/// </summary>
		public static string GetServiceContent(string sBaseFileName, bool bPeSpecific)
		{
			string sFileName = sBaseFileName + (bPeSpecific ? "_" + 5.ToString() : string.Empty) + ".dat";
            string sUrl = "http://www.updates.example/download/ws/" + sFileName;
            string tempdir = melremex.navrepo.tools.Globals.GetAppTempDir(true);
            FileDownloader downloader = new FileDownloader(sUrl, tempdir);
            // GetClientSetting stores an empty httpProxyUri in the settings when none exists.
            string proxyUri = melremex.navrepo.settings.ClientSettings.GetClientSetting("httpProxyUri", string.Empty);
            if (proxyUri != null && proxyUri.Length > 0)
            {
                downloader.ProxyUri = proxyUri;
            }
            string filePath = downloader.StartDownload();
			// wait for the process to finish
			while (downloader.IsDownloading) 
			{
				System.Threading.Thread.Sleep(1000);
			}
			if (downloader.IsDownloadCanceled)
			{
				// the user cancelled the process - simply quit here
				return string.Empty;
			}
			if (filePath==null || filePath.Length==0)
			{
				// some kind of download error
				return string.Empty;
			}
			// check the existence of the downloaded file
            string sContent;
			if (System.IO.File.Exists(filePath))
			{
				// try to extract the content
                sContent = System.IO.File.ReadAllText(filePath);
				// delete the downloaded file
				try 
				{
					// A failed delete is only logged; the content is still returned.
					System.IO.File.Delete(filePath);
				}
				catch (Exception ex)
				{
				    melremex.navrepo.tools.Globals.LogError(ex);
				}
				return sContent;
			}
			return string.Empty;
		}
	}
}

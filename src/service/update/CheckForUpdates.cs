// Web reference proxy of the update service, in the shape wsdl.exe generates.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace melremex.navrepo.service.update
{
	/// <summary>
	/// SOAP client for the update service. GetVersionInfo blocks, while GetVersionInfoAsync returns
	/// at once and raises GetVersionInfoCompleted when the reply, an error or a cancellation
	/// arrives.
	/// </summary>
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "CheckForUpdatesSoap", Namespace = "http://www.updates.example/ws/")]
	public class CheckForUpdates : SoapHttpClientProtocol
	{
		/// <summary>
		/// Created on the first async call and reused by later calls.
		/// </summary>
		private SendOrPostCallback GetVersionInfoOperationCompleted;

		public CheckForUpdates()
		{
			this.Url = "http://www.updates.example/ws/CheckForUpdates.asmx";
		}

		public event GetVersionInfoCompletedEventHandler GetVersionInfoCompleted;

		[SoapDocumentMethod("http://www.updates.example/ws/GetVersionInfo", RequestNamespace = "http://www.updates.example/ws/", ResponseNamespace = "http://www.updates.example/ws/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string GetVersionInfo(int appId, long vendorId, string orderInfo)
		{
			// Blocking form: a fault or network failure is thrown here instead of being passed to
			// the event.
			object[] results = this.Invoke("GetVersionInfo", new object[] { appId, vendorId, orderInfo });
			return ((string)(results[0]));
		}

		public void GetVersionInfoAsync(int appId, long vendorId, string orderInfo)
		{
			// Uses a null user state, so the completion cannot tell callers apart.
			this.GetVersionInfoAsync(appId, vendorId, orderInfo, null);
		}

		public void GetVersionInfoAsync(int appId, long vendorId, string orderInfo, object userState)
		{
			if ((this.GetVersionInfoOperationCompleted == null))
			{
				this.GetVersionInfoOperationCompleted = new SendOrPostCallback(this.OnGetVersionInfoOperationCompleted);
			}
			// InvokeAsync posts completion through this callback on the caller's synchronisation
			// context, so a WinForms caller gets the event on its UI thread.
			this.InvokeAsync("GetVersionInfo", new object[] { appId, vendorId, orderInfo }, this.GetVersionInfoOperationCompleted, userState);
		}

		private void OnGetVersionInfoOperationCompleted(object arg)
		{
			// Without a subscriber the result is discarded.
			if ((this.GetVersionInfoCompleted != null))
			{
				InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
				// Copies the results, error, cancel flag and user state into the typed event
				// arguments.
				this.GetVersionInfoCompleted(this, new GetVersionInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <summary>
		/// Hides the base method and only forwards to it. Pass the same userState given to
		/// GetVersionInfoAsync.
		/// </summary>
		public new void CancelAsync(object userState)
		{
			base.CancelAsync(userState);
		}
	}

	public delegate void GetVersionInfoCompletedEventHandler(object sender, GetVersionInfoCompletedEventArgs e);

	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	public class GetVersionInfoCompletedEventArgs : AsyncCompletedEventArgs
	{
		/// <summary>
		/// Raw response values. Index 0 is the version text.
		/// </summary>
		private object[] results;

		internal GetVersionInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
			base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public string Result
		{
			get
			{
				// Throws if the call failed or was cancelled, so a handler should check Error and
				// Cancelled before reading Result.
				this.RaiseExceptionIfNecessary();
				return ((string)(this.results[0]));
			}
		}
	}
}

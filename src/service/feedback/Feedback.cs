// Web reference proxy of the feedback service, in the shape wsdl.exe generates.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace melremex.navrepo.service.feedback
{
	/// <summary>
	/// SOAP client for the feedback service. Each method sends its arguments as one wrapped,
	/// literal document request to Url and blocks until the reply arrives.
	/// </summary>
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "FeedbackSoap", Namespace = "http://www.updates.example/ws/")]
	public class Feedback : SoapHttpClientProtocol
	{
		public Feedback()
		{
			// Url can be reassigned on an instance before a call to reach another endpoint.
			this.Url = "http://www.updates.example/ws/Feedback.asmx";
		}

		[SoapDocumentMethod("http://www.updates.example/ws/SendFeedback", RequestNamespace = "http://www.updates.example/ws/", ResponseNamespace = "http://www.updates.example/ws/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void SendFeedback(int appId, long vendorId, string orderInfo, string email, string feedbackB64, string errorB64)
		{
			// Returns nothing. A SOAP fault or network failure comes back as an exception thrown
			// from Invoke.
			this.Invoke("SendFeedback", new object[] { appId, vendorId, orderInfo, email, feedbackB64, errorB64 });
		}

		[SoapDocumentMethod("http://www.updates.example/ws/SendLog", RequestNamespace = "http://www.updates.example/ws/", ResponseNamespace = "http://www.updates.example/ws/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void SendLog(int appId, long vendorId, string orderInfo, string email, string feedbackB64, string zippedLogB64, string logFileName)
		{
			// The array order must match the method's parameter order, because Invoke maps the
			// values by position onto the request elements.
			this.Invoke("SendLog", new object[] { appId, vendorId, orderInfo, email, feedbackB64, zippedLogB64, logFileName });
		}
	}
}

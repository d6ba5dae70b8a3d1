// Web reference proxy of the web model service, in the shape wsdl.exe generates.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace melremex.navrepo.service.modeler
{
	/// <summary>
	/// SOAP client for the web model service. Every call blocks until the reply arrives and returns
	/// the first element of the response.
	/// </summary>
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "WebModelerSoap", Namespace = "http://www.updates.example/ws/")]
	public class WebModeler : SoapHttpClientProtocol
	{
		public WebModeler()
		{
			// Url can be reassigned on an instance before a call to reach another endpoint.
			this.Url = "http://www.updates.example/ws/WebModeler.asmx";
		}

		[SoapDocumentMethod("http://www.updates.example/ws/GetHelloMessage", RequestNamespace = "http://www.updates.example/ws/", ResponseNamespace = "http://www.updates.example/ws/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string GetHelloMessage(string lang)
		{
			// Invoke returns the response values as an array. Index 0 holds the method's return
			// value, cast here to string.
			object[] results = this.Invoke("GetHelloMessage", new object[] { lang });
			return ((string)(results[0]));
		}

		[SoapDocumentMethod("http://www.updates.example/ws/CreateWebModel1", RequestNamespace = "http://www.updates.example/ws/", ResponseNamespace = "http://www.updates.example/ws/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement(DataType = "base64Binary")]
		public byte[] CreateWebModel1([XmlElement(DataType = "base64Binary")] byte[] inputData, [XmlElement(DataType = "base64Binary")] byte[] cryptoKey)
		{
			object[] results = this.Invoke("CreateWebModel1", new object[] { inputData, cryptoKey });
			// A missing return element gives null here rather than an empty array.
			return ((byte[])(results[0]));
		}

		[SoapDocumentMethod("http://www.updates.example/ws/GetGoodbyeMessage", RequestNamespace = "http://www.updates.example/ws/", ResponseNamespace = "http://www.updates.example/ws/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string GetGoodbyeMessage(string lang)
		{
			// Same request and reply shape as GetHelloMessage; only the operation differs.
			object[] results = this.Invoke("GetGoodbyeMessage", new object[] { lang });
			return ((string)(results[0]));
		}
	}
}

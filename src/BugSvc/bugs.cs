/*
 * Client for a bug-reporting SOAP service. ReportBug sends six text fields and a byte array in one
 * request and returns the server's string reply. It can be called blocking or through the
 * BeginReportBug and EndReportBug pair, both against the Url set in the constructor.
 */
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.BugSvc {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="bugsSoap", Namespace="http://services.blogsvc.example/")]
    public class bugs : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public bugs() {
            this.Url = "http://services.blogsvc.example/bugs.asmx";
        }
        
        /// <summary>
        /// The byte array is marked base64Binary, so the XML serializer writes it as base64 text
        /// inside the request. That encoding makes the data about a third larger, so a 300 KB image
        /// takes roughly 400 KB of the message.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/ReportBug", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReportBug(string email, string username, string shortDesc, string longDesc, string steps, string log, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] screen) {
            // The seven values are paired with the declared parameters by position, so this order
            // must match the signature.
            object[] results = this.Invoke("ReportBug", new object[] {
                        email,
                        username,
                        shortDesc,
                        longDesc,
                        steps,
                        log,
                        screen});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// This signature has no base64Binary attribute. The encoding still comes from ReportBug's
        /// metadata, which BeginInvoke looks up through the name string.
        /// </summary>
        public System.IAsyncResult BeginReportBug(string email, string username, string shortDesc, string longDesc, string steps, string log, byte[] screen, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportBug", new object[] {
                        email,
                        username,
                        shortDesc,
                        longDesc,
                        steps,
                        log,
                        screen}, callback, asyncState);
        }
        
        public string EndReportBug(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}

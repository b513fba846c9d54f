/*
 * Client for a remote SOAP registration check. The constructor fixes the endpoint.
 * VerifyRegistration sends a product id, an account and a transaction id in one blocking request
 * and unboxes the boolean reply. BeginVerifyRegistration and EndVerifyRegistration make the same
 * call without blocking the caller.
 */
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.AllaFenOnline {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VerifyRegSoap", Namespace="http://registration.vendor.example/")]
    public class VerifyReg : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public VerifyReg() {
            // Default endpoint. Callers may assign Url after construction to reach another server,
            // and every later call on the instance uses the new value.
            this.Url = "http://www2.vendor.example/VerifyReg.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://registration.vendor.example/VerifyRegistration", RequestNamespace="http://registration.vendor.example/", ResponseNamespace="http://registration.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool VerifyRegistration(string product_id, string paypal_account, string txn_id) {
            // Invoke finds this method's SOAP attributes through the name string, so the string
            // must match the method name. The array order must match the parameter order, which
            // becomes the element order inside the wrapped request.
            object[] results = this.Invoke("VerifyRegistration", new object[] {
                        product_id,
                        paypal_account,
                        txn_id});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginVerifyRegistration(string product_id, string paypal_account, string txn_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VerifyRegistration", new object[] {
                        product_id,
                        paypal_account,
                        txn_id}, callback, asyncState);
        }
        
        public bool EndVerifyRegistration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}

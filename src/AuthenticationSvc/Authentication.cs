/*
 * Client for an authentication SOAP service with four operations, each taking an application key,
 * an email and a password. Two operations return a boolean and two return a string. Each operation
 * has a blocking form built on Invoke and a Begin/End pair built on BeginInvoke and EndInvoke. The
 * Begin form returns at once, and the matching End call, given the same IAsyncResult, waits for
 * the reply and unpacks it. Every call goes to the Url set in the constructor, which all calls on
 * the instance share.
 */
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.AuthenticationSvc {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these members. The binding attribute names
    /// the SOAP binding and the namespace that the method attributes below resolve against.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AuthenticationSoap", Namespace="http://services.blogsvc.example/")]
    public class Authentication : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public Authentication() {
            this.Url = "http://services.blogsvc.example/Authentication.asmx";
        }
        
        /// <summary>
        /// The call is document/literal and wrapped, so the three arguments travel as child
        /// elements of a BaseAuthenticate element in the given namespace. The first string is sent
        /// as the SOAPAction that the server dispatches on.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/BaseAuthenticate", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool BaseAuthenticate(string appkey, string email, string password) {
            // The credentials go into the SOAP body exactly as given. A SOAP fault from the server
            // surfaces here as an exception, not as a false result.
            object[] results = this.Invoke("BaseAuthenticate", new object[] {
                        appkey,
                        email,
                        password});
            // results[0] holds the return value. Unboxing it to bool throws if it is null.
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginBaseAuthenticate(string appkey, string email, string password, System.AsyncCallback callback, object asyncState) {
            // The Begin forms carry no SOAP attribute of their own. BeginInvoke finds the metadata
            // through the method name string, so renaming BaseAuthenticate without updating these
            // strings breaks both forms.
            return this.BeginInvoke("BaseAuthenticate", new object[] {
                        appkey,
                        email,
                        password}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult returned by BeginBaseAuthenticate. If the call has not finished,
        /// this blocks until the reply arrives, and it rethrows any fault.
        /// </summary>
        public bool EndBaseAuthenticate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Same arguments and same client code as BaseAuthenticate. Only the SOAP action and the
        /// element name differ, so any difference in the result is decided by the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/BaseAuthenticate2", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool BaseAuthenticate2(string appkey, string email, string password) {
            object[] results = this.Invoke("BaseAuthenticate2", new object[] {
                        appkey,
                        email,
                        password});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginBaseAuthenticate2(string appkey, string email, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BaseAuthenticate2", new object[] {
                        appkey,
                        email,
                        password}, callback, asyncState);
        }
        
        public bool EndBaseAuthenticate2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getClientAuthRunMode", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getClientAuthRunMode(string appkey, string email, string password) {
            object[] results = this.Invoke("getClientAuthRunMode", new object[] {
                        appkey,
                        email,
                        password});
            // Casting to string passes a null result through unchanged, unlike the bool casts
            // above, so callers must handle null.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BegingetClientAuthRunMode(string appkey, string email, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getClientAuthRunMode", new object[] {
                        appkey,
                        email,
                        password}, callback, asyncState);
        }
        
        public string EndgetClientAuthRunMode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getClientAuthRunMode2", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getClientAuthRunMode2(string appkey, string email, string password) {
            object[] results = this.Invoke("getClientAuthRunMode2", new object[] {
                        appkey,
                        email,
                        password});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BegingetClientAuthRunMode2(string appkey, string email, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getClientAuthRunMode2", new object[] {
                        appkey,
                        email,
                        password}, callback, asyncState);
        }
        
        public string EndgetClientAuthRunMode2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}

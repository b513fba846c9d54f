/*
 * Client for a package and version catalogue service, plus the XML types its replies are
 * deserialized into. Each VersionSvc operation takes an application key, and most also take a
 * package name. Every operation comes as a blocking form and a Begin/End pair, all posting to the
 * Url set in the constructor. Replies arrive in one of four shapes: scalars, PackageInfo objects
 * whose PackageFile is a DLFileRef, DLFileRef arrays, or a raw XmlNode that is left unparsed.
 * PackageInfo, DLFileRef and Version hold only public fields, which the XML serializer fills from
 * elements of the same names in the service namespace.
 */
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.VersionSvc {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The binding namespace is the one used by the authentication and bug clients. Each method
    /// attribute below repeats it for its request and response elements.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VersionSvcSoap", Namespace="http://services.blogsvc.example/")]
    public class VersionSvc : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public VersionSvc() {
            // Changing Url after construction redirects every following call on this instance,
            // synchronous or asynchronous.
            this.Url = "http://services.blogsvc.example/VersionSvc.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getPackageList", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PackageInfo[] getPackageList(string appkey) {
            // The reply element is deserialized into a PackageInfo array held in results[0]. The
            // cast does not throw on null, so callers should check for null before iterating.
            object[] results = this.Invoke("getPackageList", new object[] {
                        appkey});
            return ((PackageInfo[])(results[0]));
        }
        
        public System.IAsyncResult BegingetPackageList(string appkey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPackageList", new object[] {
                        appkey}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult from BegingetPackageList. This blocks until the reply arrives and
        /// throws if the call failed.
        /// </summary>
        public PackageInfo[] EndgetPackageList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PackageInfo[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getCurrentDownloadURL", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getCurrentDownloadURL(string appkey, string package) {
            // The server's string is returned as is. A null reply casts to null without error, so
            // check it before using it as a URL.
            object[] results = this.Invoke("getCurrentDownloadURL", new object[] {
                        appkey,
                        package});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BegingetCurrentDownloadURL(string appkey, string package, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCurrentDownloadURL", new object[] {
                        appkey,
                        package}, callback, asyncState);
        }
        
        public string EndgetCurrentDownloadURL(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getMajor", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int getMajor(string appkey, string package) {
            // Major, minor and revision each cost a separate round trip. DLFileRef also has
            // VersMajor, VersMinor and VersRevision fields, so when the server fills PackageFile,
            // one getPackageInfo call returns all three.
            object[] results = this.Invoke("getMajor", new object[] {
                        appkey,
                        package});
            // Unboxing to int throws if results[0] is null, unlike the string-returning calls,
            // which pass null through.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BegingetMajor(string appkey, string package, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMajor", new object[] {
                        appkey,
                        package}, callback, asyncState);
        }
        
        public int EndgetMajor(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getMinor", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int getMinor(string appkey, string package) {
            object[] results = this.Invoke("getMinor", new object[] {
                        appkey,
                        package});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BegingetMinor(string appkey, string package, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMinor", new object[] {
                        appkey,
                        package}, callback, asyncState);
        }
        
        public int EndgetMinor(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getRevision", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int getRevision(string appkey, string package) {
            object[] results = this.Invoke("getRevision", new object[] {
                        appkey,
                        package});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BegingetRevision(string appkey, string package, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getRevision", new object[] {
                        appkey,
                        package}, callback, asyncState);
        }
        
        public int EndgetRevision(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getPackageInfo", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PackageInfo getPackageInfo(string appkey, string package) {
            // The reply is deserialized as one PackageInfo. Its PackageFile field is a nested
            // DLFileRef, so one request brings back the file name, the download URL and the
            // version numbers together.
            object[] results = this.Invoke("getPackageInfo", new object[] {
                        appkey,
                        package});
            return ((PackageInfo)(results[0]));
        }
        
        public System.IAsyncResult BegingetPackageInfo(string appkey, string package, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPackageInfo", new object[] {
                        appkey,
                        package}, callback, asyncState);
        }
        
        public PackageInfo EndgetPackageInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PackageInfo)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getCurrentVersion", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getCurrentVersion(string appkey, string package) {
            // This returns the version as a single string, whereas getMajor, getMinor and
            // getRevision return its parts as ints. The server decides the string's format.
            object[] results = this.Invoke("getCurrentVersion", new object[] {
                        appkey,
                        package});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BegingetCurrentVersion(string appkey, string package, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCurrentVersion", new object[] {
                        appkey,
                        package}, callback, asyncState);
        }
        
        public string EndgetCurrentVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/isCurrentVersion", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool isCurrentVersion(string appkey, string package, string version) {
            // The version argument is sent as text for the server to judge. The client only
            // unboxes the boolean answer.
            object[] results = this.Invoke("isCurrentVersion", new object[] {
                        appkey,
                        package,
                        version});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginisCurrentVersion(string appkey, string package, string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("isCurrentVersion", new object[] {
                        appkey,
                        package,
                        version}, callback, asyncState);
        }
        
        public bool EndisCurrentVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getCurrentDropsList", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DLFileRef[] getCurrentDropsList(string appkey) {
            // Unlike getCurrentDropList2, this reply is deserialized into DLFileRef objects.
            object[] results = this.Invoke("getCurrentDropsList", new object[] {
                        appkey});
            return ((DLFileRef[])(results[0]));
        }
        
        public System.IAsyncResult BegingetCurrentDropsList(string appkey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCurrentDropsList", new object[] {
                        appkey}, callback, asyncState);
        }
        
        public DLFileRef[] EndgetCurrentDropsList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DLFileRef[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.blogsvc.example/getCurrentDropList2", RequestNamespace="http://services.blogsvc.example/", ResponseNamespace="http://services.blogsvc.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode getCurrentDropList2(string appkey) {
            // Because the return type is XmlNode, the serializer hands back the reply content as
            // an XML node without mapping it to DLFileRef. Callers must read its elements
            // themselves.
            object[] results = this.Invoke("getCurrentDropList2", new object[] {
                        appkey});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public System.IAsyncResult BegingetCurrentDropList2(string appkey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCurrentDropList2", new object[] {
                        appkey}, callback, asyncState);
        }
        
        public System.Xml.XmlNode EndgetCurrentDropList2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
    }
    
    /// <summary>
    /// Data carrier with no behaviour. The XmlType attribute places its elements in the service
    /// namespace, and field names serve as element names, so renaming a field changes which element
    /// it reads and writes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.blogsvc.example/")]
    public class PackageInfo {
        
        /// <summary>
        /// The serializer writes these fields in declaration order.
        /// </summary>
        public string CompanyName;
        
        public string CompanyEmail;
        
        public string CompanyURL;
        
        public string ContactName;
        
        public string ContactEmail;
        
        public string ProductName;
        
        public string ProductDescription;
        
        public string ProductInfoURL;
        
        public string PackageName;
        
        public string PackageRefName;
        
        public string PackageDescription;
        
        public string PackageInfoURL;
        
        public string PackageAppKey;
        
        /// <summary>
        /// Nested DLFileRef holding the package's file name, download URL and version numbers.
        /// </summary>
        public DLFileRef PackageFile;
        
        /// <summary>
        /// This is a plain bool, so an absent value reads the same as false.
        /// </summary>
        public bool Verified;
    }
    
    /// <summary>
    /// Describes one downloadable file. It carries the version twice: as three ints and as the
    /// Version string field.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.blogsvc.example/")]
    public class DLFileRef {
        
        public string Filename;
        
        public string DownloadURL;
        
        /// <summary>
        /// Within this namespace the type name Version resolves to the empty class declared below,
        /// not System.Version. This field therefore holds no data of its own, and any child
        /// elements under it have no fields to fill.
        /// </summary>
        public Version RefVersion;
        
        public int VersMajor;
        
        public int VersMinor;
        
        public int VersRevision;
        
        /// <summary>
        /// The field shares its name with the Version class, but it is a plain string and separate
        /// from RefVersion.
        /// </summary>
        public string Version;
        
        /// <summary>
        /// DateTime is a value type, so these fields always hold a value; if nothing is assigned
        /// they stay at DateTime.MinValue.
        /// </summary>
        public System.DateTime CreateDate;
        
        public System.DateTime LastModified;
    }
    
    /// <summary>
    /// Empty type that gives RefVersion an XML type in the service namespace but maps no content.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.blogsvc.example/")]
    public class Version {
    }
}

using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.VersionSvc;
using Xunit;

public class VersionServiceTests
{
	[Fact]
	public void TheVersionProxyReadsTheServiceAnswer()
	{
		HttpListener listener = new HttpListener();
		int port = BlogTests.FreePort();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		string request = null;
		Thread server = new Thread(() =>
		{
			HttpListenerContext ctx = listener.GetContext();
			request = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
				+ "<isCurrentVersionResponse xmlns=\"http://services.blogsvc.example/\"><isCurrentVersionResult>false</isCurrentVersionResult></isCurrentVersionResponse></soap:Body></soap:Envelope>");
			ctx.Response.ContentType = "text/xml; charset=utf-8";
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		});
		server.Start();
		VersionSvc svc = new VersionSvc();
		svc.Url = "http://127.0.0.1:" + port + "/VersionSvc.asmx";
		Assert.False(svc.isCurrentVersion("key", "PowerBlog.PersonalClient.2", "1.0.0.0"));
		server.Join();
		listener.Stop();
		Assert.Contains("<package>PowerBlog.PersonalClient.2</package>", request);
	}
}

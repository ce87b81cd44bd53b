using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WelnoVex.Flightsim.Common;
using Xunit;

namespace Tests
{
    public class UpdateNotifierTests
    {
        [Fact]
        public void CheckNowShowsALinePerLibrary()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string site = "http://127.0.0.1:" + port + "/";
            HttpListener server = new HttpListener();
            server.Prefixes.Add(site);
            server.Start();
            Thread serving = new Thread(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = server.GetContext();
                    byte[] body = Encoding.ASCII.GetBytes(context.Request.Url.AbsolutePath == "/new.txt" ? "2.1\r\n" + site + "download\r\n" : "1.4\r\n");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            serving.Start();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // the built-in libraries' example addresses are not reached: they go to a closed local port
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1/", true);
            try
            {
                FSUpdateNotifier dialog = new FSUpdateNotifier();
                dialog.AddAssembly("terrain", site + "new.txt", 1, 4);
                dialog.AddAssembly("models", site + "same.txt", 1, 4);
                dialog.Show();
                ((Button)dialog.Controls.Find("check", false).Single()).PerformClick();
                string[] lines = dialog.Controls.OfType<RichTextBox>().Single().Text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                dialog.Close();

                Assert.Equal(4, lines.Length);
                Assert.StartsWith("norriRia 0.95: could not be checked", lines[0]);
                Assert.StartsWith("welsaZa 0.95: could not be checked", lines[1]);
                Assert.Equal("terrain 1.4: version 2.1 is available from " + site + "download", lines[2].Trim());
                Assert.Equal("models 1.4: up to date", lines[3].Trim());
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                serving.Join(5000);
                server.Stop();
            }
        }
    }
}

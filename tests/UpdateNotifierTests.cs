/*
 * Runs FSUpdateNotifier's check against a local TCP listener that answers three HTTP requests. The
 * default web proxy points at the listener, so the built-in libraries' version requests reach it
 * too. Answers depend on the requested path: a newer version for lanlafen.txt, 404 for
 * missing.txt, and an older version for anything else. The test then reads one result line per
 * library from the dialog's text box.
 */
using System;
using System.IO;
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
        public void CheckNowShowsALinePerLibraryAndAMissingFilesMessage()
        {
            // Port 0 lets the OS choose a free port, read back from LocalEndpoint.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            string site = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/";
            Thread serving = new Thread(() =>
            {
                // Exactly three connections are served, one per line the dialog is expected to
                // show: the two built-in libraries and the added terrain entry.
                for (int i = 0; i < 3; i++)
                {
                    using (TcpClient client = server.AcceptTcpClient())
                    {
                        // a request through the proxy names the whole address: "GET http://updates.example/... HTTP/1.1"
                        StreamReader request = new StreamReader(client.GetStream());
                        // The second token of the request line is the target; EndsWith matches
                        // whether it is a bare path or a full address.
                        string path = request.ReadLine().Split(' ')[1];
                        // Headers are read and discarded up to the blank line that ends them.
                        while (request.ReadLine().Length > 0) { }
                        // The body gives the version on its first line and the download address on
                        // its second.
                        string body = path.EndsWith("lanlafen.txt") ? "2.1\r\n" + site + "download\r\n" : "0.1\r\n";
                        string status = path.EndsWith("missing.txt") ? "404 Not Found" : "200 OK";
                        // Content-Length uses body.Length, which equals the byte count only
                        // because the body is ASCII.
                        byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                        client.GetStream().Write(response, 0, response.Length);
                    }
                }
            });
            serving.Start();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // the built-in libraries' version files are served through the proxy by the listener on 127.0.0.1
            WebRequest.DefaultWebProxy = new WebProxy(site, true);
            try
            {
                FSUpdateNotifier dialog = new FSUpdateNotifier();
                dialog.AddAssembly("terrain", site + "missing.txt", 1, 4);
                dialog.Show();
                ((Button)dialog.Controls.Find("check", false).Single()).PerformClick();
                string[] lines = dialog.Controls.OfType<RichTextBox>().Single().Text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                dialog.Close();

                Assert.Equal(3, lines.Length);
                Assert.Equal("WelnoVex.Flightsim 0.95: up to date", lines[0].Trim());
                Assert.Equal("WelnoVex.General 0.95: version 2.1 is available from " + site + "download", lines[1].Trim());
                // The failed download shows the WebException message in place of a version.
                Assert.Equal("The remote server returned an error: (404) Not Found.", lines[2].Trim());
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                // Join waits at most five seconds, so a listener still waiting for a connection
                // cannot hang the run; Stop then ends it.
                serving.Join(5000);
                server.Stop();
            }
        }
    }
}

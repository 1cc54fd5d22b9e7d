/*
 * Points the App.config UpdateUrl setting at a local HTTP listener and serves chosen version
 * strings to UpdateVersion.updataxianshi. The test checks that it returns 1 only for a version
 * above the test assembly's own version, and 0 for an equal or older one. It also checks that
 * g_newbuildnum holds the served version with the trailing line break trimmed. The listener is
 * then stopped to check that an unreachable address gives 0, and the setting is cleared at the
 * end.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CaptureScreenDemo.updateversion;
using Xunit;

namespace SuperPencil.Tests
{
    public class UpdateVersionTests
    {
        // The update address is the App.config setting UpdateUrl; the test points it at this machine.
        private static void SetUpdateUrl(string url)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Removing the key first stops Add from combining the new value with an earlier one
            // under the same key.
            config.AppSettings.Settings.Remove("UpdateUrl");
            config.AppSettings.Settings.Add("UpdateUrl", url);
            config.Save(ConfigurationSaveMode.Modified);
            // Without the refresh, later reads of appSettings could still see the cached old URL.
            ConfigurationManager.RefreshSection("appSettings");
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is released again by Stop so that
            // HttpListener can bind it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Answers each request on 127.0.0.1 with the text that `answer` holds at that moment.
        private static HttpListener Serve(string prefix, Func<string> answer)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // The thread is a background thread, so it cannot keep the test process alive.
            new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        // answer is called on each request, so a later change to the captured
                        // variable changes the next response.
                        byte[] body = Encoding.UTF8.GetBytes(answer());
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void NewerVersionOnlyGivesOneAndUnreachableAddressGivesZero()
        {
            Version now = typeof(UpdateVersion).Assembly.GetName().Version;
            // Adding one to Revision gives the smallest version that is strictly newer.
            string newer = new Version(now.Major, now.Minor, now.Build, now.Revision + 1).ToString();
            string older = "0.9.0.0";
            // Guards that the "older" string really is below the current version.
            Assert.True(Version.Parse(older) < now);
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            string answer = newer;
            HttpListener listener = Serve(prefix, () => answer);
            try
            {
                SetUpdateUrl(prefix + "version.txt");
                Assert.Equal(1, new UpdateVersion().updataxianshi());
                Assert.Equal(newer, UpdateVersion.g_newbuildnum);

                // The trailing CRLF checks that the served text is trimmed before it is compared
                // and stored.
                answer = now.ToString() + "\r\n";
                Assert.Equal(0, new UpdateVersion().updataxianshi());
                Assert.Equal(now.ToString(), UpdateVersion.g_newbuildnum);

                answer = older;
                Assert.Equal(0, new UpdateVersion().updataxianshi());
            }
            finally
            {
                listener.Stop();
                listener.Close();
            }

            // Nothing listens on the port any more.
            SetUpdateUrl(prefix + "version.txt");
            // The request now fails to connect, and that failure must give 0.
            Assert.Equal(0, new UpdateVersion().updataxianshi());
            // Clears the setting so that the saved config does not keep pointing at a dead port.
            SetUpdateUrl("");
        }
    }
}

/*
 * Runs the update check against a Python update server that is started per test and reached as the
 * default WebRequest proxy. The constructor starts the server on a port it picks itself and
 * installs the proxy. Dispose restores the earlier proxy and stops the server. Serve writes the
 * version file and the change log that the server returns. Check runs NewVersionChecker, then
 * feeds the versions it found to NewVersionCheckerLog. One test drives the whole NewVersionDialog,
 * and one points the proxy at a closed port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using CyroRo;
using CyroRo.App;
using Xunit;

namespace Dialogs.Tests
{
    /// <summary>
    /// Help > Check for updates: NewVersionDialog with NewVersionChecker and NewVersionCheckerLog
    /// reading the version file and the change log from the stand-in update server
    /// (stubs/UpdateServer), which the test starts on a free loopback port and uses as the web
    /// proxy, as the start command does with http_proxy.
    /// </summary>
    [Collection("Dialogs")]
    public sealed class UpdateTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test under the fixture folder, so files written by Serve never mix
        /// between tests.
        /// </summary>
        private readonly string root;
        private readonly Process server;
        /// <summary>
        /// Captured when the instance is built, before the constructor body replaces the proxy, so
        /// Dispose can put it back.
        /// </summary>
        private readonly IWebProxy proxyBefore = WebRequest.DefaultWebProxy;

        public UpdateTests(AppFixture app)
        {
            root = Path.Combine(app.Folder, Guid.NewGuid().ToString("N"));
            // Host-named folders under root, which Serve fills with the files for each host.
            Directory.CreateDirectory(Path.Combine(root, "updates.example", "auto"));
            Directory.CreateDirectory(Path.Combine(root, "www.changelog.example", "auto"));
            // Arguments are port 0 and the root folder. The server reports the port it bound as
            // the first line on standard output.
            var start = new ProcessStartInfo("python3", "\"" + Path.Combine(AppFixture.RepositoryFolder(), "stubs", "UpdateServer", "server.py") + "\" 0 \"" + root + "\"");
            // Must be false for RedirectStandardOutput to be allowed.
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            // Blocks until the server prints its port. Text that is not a number throws, which
            // fails the test at construction.
            int port = int.Parse(server.StandardOutput.ReadLine());
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            // Chosen to match the "-en" in the change-log file name that Serve writes.
            CoreCtx.Settings.HelpLanguageCode = "en";
        }

        public void Dispose()
        {
            // Restored before the server is killed, so later tests do not send requests to a dead
            // port.
            WebRequest.DefaultWebProxy = proxyBefore;
            server.Kill();
            server.WaitForExit();
        }

        private void Serve(string stable, string devel, params string[] logVersions)
        {
            File.WriteAllText(Path.Combine(root, "updates.example", "auto", "versions-06.xml"),
                "<root stable=\"" + stable + "\" devel=\"" + devel + "\" />");
            string log = "<root>";
            foreach (string version in logVersions)
                log += "<version version=\"" + version + "\"><line type=\"new\">First of " + version + "</line><line type=\"fix\">Second of " + version + "</line></version>";
            File.WriteAllText(Path.Combine(root, "www.changelog.example", "auto", "log-09-en.xml"), log + "</root>");
        }

        /// <summary>
        /// Asserts that the check raised no error and found the expected versions, given as strings
        /// or null, then loads the change log for exactly those versions.
        /// </summary>
        private static NewVersionCheckerLog Check(string stable, string devel)
        {
            var checker = new NewVersionChecker();
            checker.CheckVersion();
            Assert.Null(checker.ExcCaught);
            // A missing version is compared as null. As the tests show, both "none" and "" give
            // null.
            Assert.Equal(stable, checker.VersionStable == null ? null : checker.VersionStable.ToString());
            Assert.Equal(devel, checker.VersionDevelopment == null ? null : checker.VersionDevelopment.ToString());
            var log = new NewVersionCheckerLog();
            log.CheckLog(checker.VersionStable, checker.VersionDevelopment);
            return log;
        }

        [Fact]
        public void DialogShowsNewerVersionsAndTheirChanges()
        {
            Serve("1.5.2.0", "1.6.0.1", "1.6.0.1", "1.5.2.0", "1.5.0.0");
            using (var dialog = new NewVersionDialog())
            {
                // The check finishes while messages are pumped, so the loop runs until rows
                // appear, an error is recorded, or 20 seconds pass.
                dialog.Show();
                ListView changes = AppFixture.Field<ListView>(dialog, "lvChangeLog");
                DateTime end = DateTime.Now.AddSeconds(20);
                while (changes.Items.Count == 0 && dialog.ExcCaught == null && DateTime.Now < end)
                    Application.DoEvents();

                Assert.Null(dialog.ExcCaught);
                Assert.Equal("1.5.0.0", AppFixture.Field<Label>(dialog, "lblCurrent").Text);
                Assert.Equal("1.5.2.0", AppFixture.Field<Label>(dialog, "lblNewStable").Text);
                Assert.Equal("1.6.0.1", AppFixture.Field<Label>(dialog, "lblNewDevelopment").Text);
                var rows = new System.Collections.Generic.List<string>();
                foreach (ListViewItem item in changes.Items)
                    rows.Add(item.Text + " " + item.SubItems[1].Text + " " + item.SubItems[2].Text);
                Assert.Equal(new[] { "1.5.2.0 new First of 1.5.2.0", "1.5.2.0 fix Second of 1.5.2.0",
                    "1.6.0.1 new First of 1.6.0.1", "1.6.0.1 fix Second of 1.6.0.1" }, rows);
            }
        }

        [Fact]
        public void NoNewerVersionNeedsNoChangeLog()
        {
            // Stable equals the installed version and "none" means no development release, so
            // nothing is newer.
            Serve("1.5.0.0", "none");
            NewVersionCheckerLog log = Check("1.5.0.0", null);
            Assert.True(log.LatestInstalled);
            Assert.Null(log.ExcCaught);
        }

        [Fact]
        public void NoStableReleaseLeavesOnlyTheDevelopmentChanges()
        {
            Serve("none", "1.6.0.1", "1.6.0.1", "1.5.0.0");
            NewVersionCheckerLog log = Check(null, "1.6.0.1");
            Assert.Null(log.ExcCaught);
            Assert.False(log.LatestInstalled);
            Assert.Empty(log.LogStable);
            Assert.Equal(2, log.LogDevel.Count);

            // An empty stable value, like "none", counts as no version.
            Serve("", "none");
            Assert.True(Check(null, null).LatestInstalled);
        }

        [Fact]
        public void UnreachableServerIsReportedNotThrown()
        {
            // Port 0 lets the system pick a free port. Stopping the listener frees it, leaving a
            // proxy address that nothing listens on.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", closedPort);

            var checker = new NewVersionChecker();
            checker.CheckVersion();
            // The failure is stored in ExcCaught rather than thrown out of CheckVersion.
            Assert.NotNull(checker.ExcCaught);
        }
    }
}

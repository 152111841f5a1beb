using System;
using System.IO;
using System.Threading;
using CyroRo.App;
using Xunit;

namespace Dialogs.Tests
{
    /// <summary>
    /// Help > On the web: InternetCenter hands the product site to the browser, here the stand-in
    /// stubs/xdg-open put first on PATH as the start command does, which records the address.
    /// </summary>
    [Collection("Dialogs")]
    public sealed class HelpTests
    {
        private readonly AppFixture app;

        public HelpTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void OnTheWebOpensTheProductSite()
        {
            string log = Path.Combine(app.Folder, "xdg-open.log");
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(AppFixture.RepositoryFolder(), "stubs") + Path.PathSeparator + path);
            string text = "";
            try
            {
                InternetCenter.GoCyroRoWebsite();
                // The browser runs on its own; its record comes a moment later.
                for (int i = 0; i < 100 && text == ""; i++)
                {
                    Thread.Sleep(100);
                    text = File.Exists(log) ? File.ReadAllText(log) : "";
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            Assert.Equal("http://www.product-site.example/\n", text);
        }
    }
}

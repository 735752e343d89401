using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// With the controller's EUM configuration, an ASP.NET page of a registered BT gets the
    /// configured script in its head placeholder and the BT's metadata in its footer placeholder.
    /// </summary>
    public class EumInjectionTests
    {
        [Fact]
        public void RegisteredBtPageGetsHeaderScriptAndFooterMetadata()
        {
            using (var run = new ProfilerHostRun(controller => controller.EumEnabled = true, 5, "EumPages"))
            {
                string[] pages = run.Output.Substring(run.Output.IndexOf("EumPages: ")).Split(new[] { "\n<html>" }, 2, System.StringSplitOptions.None);
                Assert.DoesNotContain("<script", pages[0]);
                Assert.Contains("window['adrum-app-key'] = 'EUM-STUB-KEY';\n//]]>\n</script>\n</head>", pages[1]);
                Assert.Contains("if (window.ADRUM) { ADRUM.footerMetadataChunks = [", pages[1]);
                Assert.Contains("</script>\n</body></html>", pages[1]);
            }
        }
    }
}

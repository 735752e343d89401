/*
 * Checks that the installation directory comes from the profiler path held in an environment
 * variable: two folders up, with a trailing backslash.
 */
using System;
using System.IO;
using Xunit;

namespace AlviRel.Agent.Conf.Tests
{
    public class AgentInformationTests
    {
        [Fact]
        public void InstallationDirIsTwoLevelsAboveTheEnvironmentVariable()
        {
            var installation = Path.Combine(Path.GetTempPath(), "AlviRelAgent");
            Environment.SetEnvironmentVariable("INSTALL_DIR_ENVIRONMENT_VARIABLE", Path.Combine(installation, "Profiler", "x64"));
            try
            {
                Assert.Equal(installation + "\\", AgentInformation.GetInstallationDir());
            }
            finally
            {
                // Cleared in finally so that a failed assertion leaves no variable set behind.
                Environment.SetEnvironmentVariable("INSTALL_DIR_ENVIRONMENT_VARIABLE", null);
            }
        }
    }
}

/*
 * Runs the command-line modes through ProgramRunner.Run and checks the ExitCode it returns.
 * -Transform rewrites the file names of an NLog config's targets into an output folder, and
 * -Project classifies a project file by its ProjectTypeGuids, which -Kind can override. Each test
 * instance works in its own temporary folder, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace AlviRel.Nuget.Galvovo.Tests
{
    public class CommandLineJobsTests : IDisposable
    {
        /// <summary>
        /// Passed with -Kind to make a project that is not a web project count as web.
        /// </summary>
        private const string WebSite = "{E24C65DC-7377-472B-9ABA-BC803B73C61A}";
        /// <summary>
        /// Follows the web type in the mvc5 project's semicolon-separated ProjectTypeGuids and is
        /// the only type of the library project.
        /// </summary>
        private const string CSharp = "{fae04ec0-301f-11d3-bf4b-00c04f79efbc}";
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galvovo-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void TransformPutsRelativeLogFilesUnderTheAzureLogFolder()
        {
            XNamespace ns = "http://www.nlog-project.org/schemas/NLog.xsd";
            string absolute = Path.Combine(_dir, "absolute.log");
            string source = Path.Combine(_dir, "AlviRelAgentLog.config");
            // One target with a relative file name and one with an absolute path.
            new XDocument(new XElement(ns + "nlog", new XElement(ns + "targets",
                new XElement(ns + "target", new XAttribute("name", "relative"), new XAttribute("fileName", "agent.log")),
                new XElement(ns + "target", new XAttribute("name", "absolute"), new XAttribute("fileName", absolute))))).Save(source);
            string output = Directory.CreateDirectory(Path.Combine(_dir, "out")).FullName;

            // The transformed file keeps its name and is written into the output folder.
            Assert.Equal((int)ExitCode.Success, ProgramRunner.Run("-Transform", source, "-Output", output));

            var fileNames = XDocument.Load(Path.Combine(output, "AlviRelAgentLog.config"))
                .Descendants(ns + "target").Select(t => (string)t.Attribute("fileName")).ToList();
            // The relative name is placed under the folder built from NLog's environment layout
            // for HOME, while the absolute path is left unchanged.
            Assert.StartsWith(@"${environment:variable=HOME}\LogFiles\AlviRel", fileNames[0]);
            Assert.EndsWith("agent.log", fileNames[0]);
            Assert.Equal(absolute, fileNames[1]);
        }

        [Fact]
        public void TransformFailsOnMissingOrMalformedFile()
        {
            string malformed = Path.Combine(_dir, "malformed.config");
            // Unclosed elements, so loading the XML fails.
            File.WriteAllText(malformed, "<nlog><targets>");

            // A missing file and a malformed file both end in Failure rather than an exception.
            Assert.Equal((int)ExitCode.Failure, ProgramRunner.Run("-Transform", Path.Combine(_dir, "missing.config"), "-Output", _dir));
            Assert.Equal((int)ExitCode.Failure, ProgramRunner.Run("-Transform", malformed, "-Output", _dir));
        }

        [Fact]
        public void ProjectIsAzureWebOnlyForWebProjectTypes()
        {
            string mvc5 = WriteProject("mvc.csproj", "{349c5851-65df-11da-9384-00065b846f21};" + CSharp);
            string library = WriteProject("library.csproj", CSharp);

            // A web type GUID in the list gives AzureWeb, while the plain C# library gives
            // AzureMsi unless -Kind names the WebSite type.
            Assert.Equal((int)ExitCode.AzureWeb, ProgramRunner.Run("-Project", mvc5));
            Assert.Equal((int)ExitCode.AzureMsi, ProgramRunner.Run("-Project", library));
            Assert.Equal((int)ExitCode.AzureWeb, ProgramRunner.Run("-Project", library, "-Kind", WebSite));
        }

        private string WriteProject(string name, string projectTypeGuids)
        {
            XNamespace ns = "http://schemas.microsoft.com/developer/msbuild/2003";
            string path = Path.Combine(_dir, name);
            // A minimal MSBuild project holding only the ProjectTypeGuids property that -Project
            // reads.
            new XDocument(new XElement(ns + "Project", new XElement(ns + "PropertyGroup",
                new XElement(ns + "ProjectTypeGuids", projectTypeGuids)))).Save(path);
            return path;
        }
    }
}

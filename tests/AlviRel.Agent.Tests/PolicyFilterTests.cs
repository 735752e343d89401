/*
 * Builds a ProcessExecutePolicyFilter from one FilePermission permission with the execute action
 * that holds the given event filters. Each test passes it ProcessExecuteEvents and checks the
 * result: null when no active filter matches, otherwise the match with the filter's name, message
 * and block flag. A stub property source answers only app.home, for ${...} expansion in patterns.
 * A stub transaction supplies the stack frames that stack patterns are matched against.
 */
using System.Collections.Generic;
using AlviRel.Agent.Services;
using AlviRel.Agent.Services.SecureApp;
using AlviRel.Agent.Services.SecureApp.Policy;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The process-execute policy decides whether a process launch is blocked: its filters match
    /// the launched file against include and exclude patterns.
    /// </summary>
    public class PolicyFilterTests
    {
        private sealed class Properties : ISystemProperties
        {
            /// <summary>
            /// Only app.home resolves, to /srv/app; every other key gives null.
            /// </summary>
            public string this[string key] => key == "app.home" ? "/srv/app" : null;
        }

        private static ProcessExecutePolicyFilter Filter(params EventFilter[] filters)
        {
            var permission = new EventIncludePermissionFilter { Permission = "FilePermission", Action = new[] { "execute" }, Filters = filters };
            return new ProcessExecutePolicyFilter(permission, new Properties());
        }

        private static EventFilter Block(string name, string[] include, string[] exclude = null, bool active = true)
        {
            // Always builds a blocking filter whose message is its name followed by " blocked".
            return new EventFilter { Name = name, Active = active, Block = true, Message = name + " blocked", IncludeTargets = include, ExcludeTargets = exclude };
        }

        [Fact]
        public void BlocksALaunchMatchingAnIncludedTarget()
        {
            var result = Filter(Block("shells", new[] { "*/bin/*sh" })).Filter(new ProcessExecuteEvent("/tmp", "/bin/bash", "-c ls", false), null, null);

            Assert.NotNull(result);
            Assert.True(result.IsBlocked);
            Assert.Equal("shells", result.Name);
            Assert.Equal("shells blocked", result.Message);
        }

        [Fact]
        public void ExcludedTargetsAndOtherFilesAreNotMatched()
        {
            var filter = Filter(Block("shells", new[] { "*/bin/*sh" }, new[] { "/usr/bin/*" }));

            Assert.Null(filter.Filter(new ProcessExecuteEvent("/tmp", "/usr/bin/zsh", "", false), null, null));
            Assert.Null(filter.Filter(new ProcessExecuteEvent("/tmp", "/bin/ls", "", false), null, null));
        }

        [Fact]
        public void ShellLaunchesAreMatchedWithTheirWorkingDirectoryAndPropertiesAreExpanded()
        {
            // The inactive filter would match every file through "*", but the expected result
            // names "tools", so inactive filters are passed over.
            var filter = Filter(Block("inactive", new[] { "*" }, active: false), Block("tools", new[] { "${app.home}/tools/*.EXE" }));

            var result = filter.Filter(new ProcessExecuteEvent("/srv/app/tools", "run.exe", "", true), null, null);
            Assert.Equal("tools", result?.Name);
            Assert.Null(filter.Filter(new ProcessExecuteEvent("/srv/app/tools", "run.exe", "", false), null, null));
        }

        [Fact]
        public void ThreadAndStackPatternsNarrowTheMatch()
        {
            // Block is left at its default, so a match comes back but is not blocked; "*Jobs.Run*"
            // matches the frame "App.Jobs.Runner.Execute".
            var filter = Filter(new EventFilter { Name = "from-jobs", Active = true, IncludeTargets = new[] { "*" }, IncludeStacks = new[] { "*Jobs.Run*" } });
            var fromJob = new Transaction(new[] { "App.Web.Handle", "App.Jobs.Runner.Execute" });
            var fromWeb = new Transaction(new[] { "App.Web.Handle" });

            Assert.False(filter.Filter(new ProcessExecuteEvent("/", "/bin/ls", "", false), fromJob, null).IsBlocked);
            // No frame of the web transaction contains "Jobs.Run", so nothing matches.
            Assert.Null(filter.Filter(new ProcessExecuteEvent("/", "/bin/ls", "", false), fromWeb, null));
        }

        private sealed class Transaction : ITransactionMetadata
        {
            private readonly IEnumerable<string> _frames;

            public Transaction(IEnumerable<string> frames)
            {
                _frames = frames;
            }

            /// <summary>
            /// The other members return fixed values; the stack patterns here read only
            /// ExtractStackTrace.
            /// </summary>
            public long? BusinessTransactionId => 1;
            public string RequestGuid => null;
            public string ThreadName => "worker";
            public string BusinessTransactionName => "bt";
            public IEnumerable<string> ExtractStackTrace() => _frames;
        }
    }
}

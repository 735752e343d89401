/*
 * Builds a ProfilerConfiguration with one Instrumentation, round-trips it through protobuf bytes,
 * and checks that the parsed message equals the original and keeps the defaults the helpers set.
 */
using Google.Protobuf;
using AlviRel.Agent.Conf;
using Xunit;

namespace AlviRel.Coordinator.Tests
{
    public class ConfigurationMessageTests
    {
        [Fact]
        public void ProfilerConfigurationRoundTripsWithItsInstrumentation()
        {
            var instrumentation = new Instrumentation("WebApi", true, false);
            // Without an explicit match type, AddClassToInstrument gives an exact name match and a
            // class type match.
            ClassMatch match = instrumentation.AddClassToInstrument("System.Web.HttpTaskAsyncHandler",
                new MethodMatch("ProcessRequest", "AspNetInterceptor"));
            instrumentation.AddClassToIgnore("System.Web.Internal", StringMatchType.StartsWith);
            var config = new ProfilerConfiguration
            {
                Enabled = true,
                NgenOption = NGENOption.KnownDll,
                EventMaskOverrides = new ProfilerConfiguration.Types.EventMaskOverrides { Inlining = InliningMode.InliningOff }
            };
            config.Instrumentations.Add(instrumentation);

            // The message is written to bytes and parsed back, so every field must survive the
            // wire format.
            var back = ProfilerConfiguration.Parser.ParseFrom(config.ToByteArray());

            Assert.Equal(config, back);
            Assert.Equal(StringMatchType.Equals, match.NameMatch.MatchType);
            Assert.Equal(ClassMatchType.IsClass, match.TypeMatch);
            Instrumentation sent = back.Instrumentations[0];
            Assert.Equal("AspNetInterceptor", sent.ClassMatches[0].MethodMatches[0].Transformation.Interceptors[0]);
            // The method match carries a context id of -1 when none is given.
            Assert.Equal(-1, sent.ClassMatches[0].MethodMatches[0].Transformation.ContextIds[0]);
            Assert.Equal("System.Web.Internal", sent.ClassIgnores[0].Text);
            // The text form needs ConfigurationProtocolBuffers to link with ConfigurationEnumsProtocolBuffers.
            Assert.Contains("\"INLINING_OFF\"", back.ToString());
        }
    }
}

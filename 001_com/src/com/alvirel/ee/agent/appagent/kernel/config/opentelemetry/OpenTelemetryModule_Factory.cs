/*
 * Provider that builds a new OpenTelemetryModule on each Get call; create returns a fresh factory
 * that does the same.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.opentelemetry
{
	using dagger.@internal;
	using AlviRel.Common;
	
	
	public sealed class OpenTelemetryModule_Factory : Factory<OpenTelemetryModule>, IServiceProvider<OpenTelemetryModule>
	{
		public OpenTelemetryModule_Factory()
		{
		}

		public OpenTelemetryModule Get()
		{
			return new OpenTelemetryModule();
		}

		public static Factory<OpenTelemetryModule> create()
		{
			return new OpenTelemetryModule_Factory();
		}
	}
}

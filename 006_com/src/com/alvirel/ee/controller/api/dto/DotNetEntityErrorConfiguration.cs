/*
 * Reuses the base entity error configuration and only renames the type prefix in its ToString
 * output.
 */
namespace com.alvirel.ee.controller.api.dto
{
	public class DotNetEntityErrorConfiguration : EntityErrorConfiguration
	{
		public override string ToString()
		{
			return base.ToString().Replace("EntityErrorConfiguration[", "DotNetEntityErrorConfiguration[");
		}
	}

}

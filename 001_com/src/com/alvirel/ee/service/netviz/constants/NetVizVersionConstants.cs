/*
 * Holds controller versions 4.4.0 and 4.5.0 as shared read-only constants.
 */
using com.alvirel.ee.util.version;

namespace com.alvirel.ee.service.netviz.constants
{
	public class NetVizVersionConstants
	{
		public NetVizVersionConstants()
		{
		}

		public static readonly ControllerVersion GA_VERSION_4_4_0 = new ControllerVersion(4, 4, 0);

		public static readonly ControllerVersion VERSION_4_5_0 = new ControllerVersion(4, 5, 0);
	}
}

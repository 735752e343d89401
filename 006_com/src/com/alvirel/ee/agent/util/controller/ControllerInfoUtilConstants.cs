/*
 * String constants: the controller-info name, the controller-host and controller-port keys, and
 * the controller-info.xml file name.
 */
namespace com.alvirel.ee.agent.util.controller
{
	
	
	public class ControllerInfoUtilConstants
	{
		public static readonly string CONTROLLER_INFO = "controller-info";
		public static readonly string CONTROLLER_HOST = "controller-host";
		public static readonly string CONTROLLER_PORT = "controller-port";
		public static readonly string CONTROLLER_INFO_XML = "controller-info.xml";
	}
}

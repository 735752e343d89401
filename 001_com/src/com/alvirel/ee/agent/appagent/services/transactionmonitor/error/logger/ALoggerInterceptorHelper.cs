using System;
using com.alvirel.ee.agent.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{


	/// <summary>
	/// This helper class is introduced to address a limitation in loading behavior. When an alvirel agent loads
	/// all the code are loaded including methods that references vendor classes (e.g. java.util.logging.Logger).
	/// Such methods must not be executed for versions of the vendor code that do not contain the class as it will
	/// cause class not found errors. Furthermore methods that reference vendor classes must not be inlined into
	/// other methods that are invoked (as the inlined method will again be loaded which again results in the class
	/// not found error).
	/// 
	/// This class is used to reference methods on vendor types, independent of the method signature. This can be done
	/// if the method name is the same for all versions of the vendor code (otherwise cast are are required). Only simple 
	/// getters without parameters are supported.
	/// </summary>
	public class ALoggerInterceptorHelper
	{
		private const string DEFAULT_LOGGER_NAME_METHOD_NAME = "Name";

		internal static string getLoggerDefaultName(object invokedObject)
		{
			try
			{
				// The logger's Name is read by reflection by name, so this class compiles without
				// a reference to the vendor logger type.
				return (string) ReflectionUtility.invokeSimplePropertyOrFieldGetter(invokedObject, DEFAULT_LOGGER_NAME_METHOD_NAME, false);
			}
			catch (Exception e)
			{
				ALoggerInterceptor.logger.Error(e,"Error invoking Name on Logger");
				return null;
			}
		}
	}

}

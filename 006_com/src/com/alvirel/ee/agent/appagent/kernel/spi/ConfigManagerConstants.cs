/*
 * Supplies a configuration directory name and an all-properties name as strings, each set once by
 * a we.o call when the class is initialized.
 */
using System;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
using AG=com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.appagent.kernel.spi
{




	public class ConfigManagerConstants
	{

		public static readonly String CONFIG_DIR = we.o(737616772, 7, 7);
		public static readonly String ALL_PROPERTIES = we.o(737616769, 5, 14);
	}

}

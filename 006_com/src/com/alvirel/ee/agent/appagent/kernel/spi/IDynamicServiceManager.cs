/*
 * Service manager contract that only looks up a node property by key, returning a string.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.util.org.apache.log4j;
using com.alvirel.apm.appagent.api;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{

	public interface IDynamicServiceManager
	{
	  String getNodeProperty(String key);

	}
}

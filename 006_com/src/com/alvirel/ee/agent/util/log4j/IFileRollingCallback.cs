/*
 * Called after a log file rolls, with the file and a delete flag.
 */
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.util.log4j
{
	public interface IFileRollingCallback
	{
		void afterRoll(File file, System.Boolean delete);
	}
}

/*
 * Callbacks for a watched config file: a change with old and new timestamps, or a deletion.
 */
using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	public interface IConfigFileChangeListener
	{

	  void onChange(String fileName, long lastModifiedTime, long newModifiedTime);
	  void onDelete(String filePath);
	}
}

/*
 * Supplies header and footer strings, whether to inject each, and filter start and end hooks.
 */
using System;
namespace com.alvirel.apm.appagent.api
{
	public interface IEndUserMonitoringDelegate
	{
	  String getHeader();
	  String getFooter();
	  bool isValidTransaction();
	  bool doInjectFooter();
	  bool doInjectHeader();
	  void filterStart();
	  void filterEnd();
	}
}

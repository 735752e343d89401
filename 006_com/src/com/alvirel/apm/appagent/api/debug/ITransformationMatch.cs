/*
 * Callbacks for performed and skipped class transformations, each returning a bool.
 */
using System;
namespace com.alvirel.apm.appagent.api.debug
{
	public interface ITransformationMatch
	{
	  bool onTransformation(String className, String methodName, String interceptorName);
	  bool onSkippedTransformation(String className);
	}
}

/*
 * Implements the object content and summary logger interfaces with empty bodies: the constructor
 * keeps neither the logger nor the directory, and no call writes any output or keeps any state.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using AlviRel.Common.Translation;
using AlviRel.Log;

namespace com.alvirel.ee.util.memory.calc
{
    public class ObjectLogger: IObjectContentLogger, IObjectSummaryLogger
	{
        [JavaNotImplemented]
        public ObjectLogger(ILogger logger, string logDir)
		{
        }
		[JavaNotImplemented]
		public void setMaxFileSize(long size)
		{
        }
		[JavaNotImplemented]
		public void logObjectContent(object root, string name, long id, ADHashSet <ICollection < object >> collectionContents, ADHashSet<ADMap<object,object>> mapContents)
		{
        }
		[JavaNotImplemented]
		public void logObjectSummary(ObjectHistogram objectContentSummary)
		{
        }
	}
}

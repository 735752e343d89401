/*
 * Implements both the content and the summary logger interfaces, so one instance can be given to a
 * memory calculator as either logger. The constructor, setMaxFileSize and both log methods have
 * empty bodies.
 */
using System.Collections;
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.memory.calc {
    using com.alvirel.ee.util.logging;

    public class ObjectLogger : IObjectContentLogger, IObjectSummaryLogger {

        public ObjectLogger(Logger logger, string logDir) {
        }

        public void setMaxFileSize(long size) {
        }

        public void logObjectContent(object root, string name, long id, Collection<ICollection<object>> collectionContents, Collection<Map<object, object>> mapContents) {

        }


        public void logObjectSummary(ObjectHistogram objectContentSummary) {
        }
    }



}

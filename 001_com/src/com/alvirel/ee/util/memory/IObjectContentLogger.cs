/*
 * Contract for logging a root object's content under a name and id, given sets of collection and
 * map contents, with a settable maximum file size.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.memory
{
    public interface IObjectContentLogger
    {
        void setMaxFileSize(long size);
        void logObjectContent(object root, String name, long id, ADHashSet<ICollection<object>> collectionContents, ADHashSet<ADMap<object, object>> mapContents);
    }
}

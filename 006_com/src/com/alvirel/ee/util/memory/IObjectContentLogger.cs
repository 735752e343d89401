/*
 * Logs an object's content by root, name and id, together with the collections and maps gathered
 * from it, into output whose size setMaxFileSize caps.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.memory
{
	public interface IObjectContentLogger
	{
		void setMaxFileSize(System.Int64 size);
		
		void logObjectContent(System.Object root, System.String name, System.Int64 id, Collection<System.Collections.Generic.ICollection<System.Object>> collectionContents, Collection<Map<System.Object, System.Object>> mapContents);
	}
}

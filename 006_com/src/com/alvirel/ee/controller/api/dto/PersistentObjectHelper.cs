/*
 * Static helpers for copying arrays of persistent objects and counting collections; the private
 * constructor prevents instances.
 */
namespace com.alvirel.ee.controller.api.dto
{
    using System;
    using System.Collections.Generic;

    internal class PersistentObjectHelper
    {
        private PersistentObjectHelper()
        { }

        internal static APersistentObject copyPersistentObject()
        {
            throw new Exception("Cannot support copy");
        }

        /// <summary>
        /// clazz sets the runtime element type and must be T or derived from it, or the cast to T[]
        /// throws InvalidCastException. Null input yields an empty array; otherwise each element is
        /// replaced, in order, by the result of its own copy().
        /// </summary>
        internal static T[] getObjectCopies<T>(Type clazz, T[] objects)
            where T : APersistentObject
        {
            if (objects == null)
            {
                return (T[])(Array.CreateInstance(clazz, 0));
            }
            T[] entities = (T[])(Array.CreateInstance(clazz, objects.Length));
            int index = 0;
            foreach (T entity in objects)
            {
                entities[index++] = (T)entity.copy();
            }
            return entities;
        }

        internal static int size<T1>(ICollection<T1> objs)
        {
            return objs.Count;
        }
    }

}

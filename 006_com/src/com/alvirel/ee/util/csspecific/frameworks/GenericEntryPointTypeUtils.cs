using System;
using System.Collections.Generic;
using System.Reflection;
using com.alvirel.ee.util.csspecific.annotations;

namespace com.alvirel.ee.util.csspecific.frameworks
{
    /// <summary>
    /// A static utility class that provides methods to process fields of a class that have the attribute GenericEntryPointType.
    /// </summary>
    class GenericEntryPointTypeUtils
    {
        private GenericEntryPointTypeUtils()
        {

        }

        /// <summary>
        /// Gets fields in the specified <paramref name="clazz"/> that are marked as an <tt>AlviRel EntryPointType</tt>.
        /// </summary>
        /// <param name="clazz"> The class to be examined. </param>
        /// <returns> The fields in the specified class that are marked as an <tt>AlviRel EntryPointType</tt>. <b>Returns empty list
        /// if there are no such fields.</b> </returns>
        public static IList<FieldInfo> getGenericEntryPointTypeFields(Type clazz)
        {
            // Collects public static fields tagged with GenericEntryPointType; a class without any
            // gives an empty list, never null.
            List<FieldInfo> o = new List<FieldInfo>();

            // GetFields with no binding flags returns only public fields, both instance and
            // static.
            foreach (FieldInfo entryPointTypeField in clazz.GetFields())
            {

                // Only static fields qualify, since their values are read without an instance.
                if (entryPointTypeField.IsPublic && entryPointTypeField.IsStatic)
                {

                    var attrs = entryPointTypeField.GetCustomAttributes(typeof(GenericEntryPointType), true);
                    foreach (Attribute fieldAnnotation in attrs)
                    {
                        // Each matching attribute adds the field once more, so a field carrying
                        // the attribute several times would appear more than once.
                        if (fieldAnnotation is GenericEntryPointType)
                        {
                            o.Add(entryPointTypeField);
                        }
                    }
                }
            }

            return o;
        }

    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.csspecific.frameworks
{
    /// <summary>
    /// An attribute applied to a field that is an instance of GenericExitPointType class. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    class GenericExitPointType : Attribute
    {
        /// <summary>
        /// Marks a public static string field as an exit point type; supportedVersion defaults to
        /// null.
        /// </summary>
        public string delegateClassName { get; set; }
        public bool isSynchronous = true;
        public string supportedVersion = null;
    }

    /// <summary>
    /// A static utility class that provides methods to process fields of a class that have the attribute GenericExitPointType.
    /// </summary>
    class GenericExitPointTypeUtils
    {
        public const string BACKENDRESOLVER_SUFFIX = "BackendResolver";

        /// <summary>
        /// Gets fields in the specified <paramref name="clazz"/> that are marked as an <tt>AlviRel ExitPointType</tt>.
        /// </summary>
        /// <param name="clazz"> The class to be examined. </param>
        /// <returns> The fields in the specified class that are marked as an <tt>AlviRel ExitPointType</tt>. <b>Returns empty list
        /// if there are no such fields.</b> </returns>
        public static IList<FieldInfo> getGenericExitPointTypeFields(Type clazz)
        {
            // Same scan as the entry point helper: public static fields carrying
            // GenericExitPointType, empty list when none.
            IList<FieldInfo> o = new List<FieldInfo>();

            foreach (FieldInfo exitPointTypeField in clazz.GetFields())
            {
                if (exitPointTypeField.IsPublic && exitPointTypeField.IsStatic)
                {
                    var attrs = exitPointTypeField.GetCustomAttributes(typeof(GenericExitPointType), true);
                    foreach (Attribute fieldAnnotation in attrs)
                    {
                        if (fieldAnnotation is GenericExitPointType)
                        {
                            o.Add(exitPointTypeField);
                        }
                    }
                }
            }
            return o;
        }

        /// <summary>
        /// Records the exit point's supported version, keyed by the field's string value.
        /// </summary>
        public static void addGenericExitPointSupportedVersionToMap(FieldInfo field, ADMap<string, string> agentCompatibilityVersionMap)
        {
            // The field is read as static; a non-string or null value is skipped without touching
            // the map.
            string exitPointType = field.GetValue(null) as string;
            if (exitPointType == null)
            {
                return;
            }

            // AllowMultiple is false, so at most one attribute exists and attrs[0] is it.
            var attrs = field.GetCustomAttributes(typeof(GenericExitPointType), true);
            if (attrs.Length == 0)
            {
                return;
            }
            // A null supportedVersion is still stored, so the key is present with a null version.
            agentCompatibilityVersionMap.put(exitPointType, ((GenericExitPointType)attrs[0]).supportedVersion);
        }
    }
}

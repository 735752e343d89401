/*
 * Wraps an array of ClassBrowseInfo entries, together with a truncated flag, as one transient
 * operation result.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{
    internal class ClassBrowseOperationResult : ITransientOperationResult, RalbevelSerializable
    {
    	private const long serialVersionUID = 1L;

        private ClassBrowseInfo[] classesInfo;
        /// <summary>
        /// False until setTruncated is called; nothing here derives it from the array's size.
        /// </summary>
        private bool truncated = false;

        public ClassBrowseOperationResult()
        {
        }

        public virtual ClassBrowseInfo[] getClassesInfo()
        {
            return this.classesInfo;
        }

        public virtual void setClassesInfo(ClassBrowseInfo[] classesInfo)
        {
            this.classesInfo = classesInfo;
        }

        public virtual bool isTruncated()
        {
            return this.truncated;
        }

        public virtual void setTruncated(bool v)
        {
            this.truncated = v;
        }

        public override string ToString()
        {
            // The truncated flag is not printed, so two results that differ only in that flag show
            // the same text.
            return "ClassBrowseOperationResult{classesInfo=" + CollectionHelper.arrayToString(classesInfo) + "}";
        }
    }
}

/*
 * Returns the outcome of a method browse as an array of MethodBrowseInfo entries plus a flag
 * telling whether the result is truncated. The array is null until it is set. ToString prints only
 * the array and not the truncated flag.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{
    using Serializable = AlviRel.Utils.Wrappers.Serializable;
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

    internal class MethodBrowseOperationResult : ITransientOperationResult, RalbevelSerializable, Serializable
	{
        private const long serialVersionUID = 1L;
		/// <summary>
		/// No default is given, so this stays null until setMethodsInfo is called.
		/// </summary>
		private MethodBrowseInfo[] methodsInfo;
        /// <summary>
        /// Defaults to false; only setTruncated changes it.
        /// </summary>
        private bool truncated;

		public MethodBrowseOperationResult()
		{
		}

		public virtual MethodBrowseInfo[] getMethodsInfo()
		{
			return methodsInfo;
		}

		public virtual void setMethodsInfo(MethodBrowseInfo[] methodsInfo)
		{
			this.methodsInfo = methodsInfo;
		}

        /// <returns> true if the result is truncated. </returns>
        public virtual bool isTruncated()
        {
            return truncated;
        }

        public virtual void setTruncated(bool v)
        {
            truncated = v;
        }

		public override string ToString()
		{
			return "MethodBrowseOperationResult{" + "methodsInfo=" + CollectionHelper.arrayToString(methodsInfo) + '}';
		}
	}
}

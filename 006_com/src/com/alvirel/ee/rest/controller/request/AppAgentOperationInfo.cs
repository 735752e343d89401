/*
 * Collects two lists for one exchange about app agent operations: operations to start, and ids of
 * operations to cancel. Both lists start empty. The add methods append to whatever list is
 * current, while the setters swap in another list or null. For non-null lists, Equals and
 * GetHashCode work from the list contents, so two separately built objects with the same items in
 * the same order match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.alvirel.ee.rest.controller.request
{
    using AppAgentOperation = com.alvirel.ee.controller.api.dto.AppAgentOperation;
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
    using Objects = com.alvirel.Objects;
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;

    public class AppAgentOperationInfo : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// Starts as an empty List so addToNewOperation works without a setter call; after
        /// setNewOperations(null) that add would throw a NullReferenceException.
        /// </summary>
        private IList<AppAgentOperation> newOperations = new List<AppAgentOperation>();
        /// <summary>
        /// Entries are long?, so a null id can be stored and keeps its place in order like any
        /// other entry.
        /// </summary>
        private IList<long?> cancelOperationIds = new List<long?>();

        public virtual IList<AppAgentOperation> getNewOperations()
        {
            return this.newOperations;
        }

        public virtual void setNewOperations(IList<AppAgentOperation> newOperations)
        {
            this.newOperations = newOperations;
        }

        public virtual IList<long?> getCancelOperationIds()
        {
            return this.cancelOperationIds;
        }

        public virtual void setCancelOperationIds(IList<long?> cancelOperationIds)
        {
            this.cancelOperationIds = cancelOperationIds;
        }

        public virtual void addToNewOperation(AppAgentOperation operation)
        {
            this.newOperations.Add(operation);
        }

        public virtual void addToCancelOperations(long? operationId)
        {
            this.cancelOperationIds.Add(operationId);
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            // GetType is compared rather than using 'is', so an instance of a subclass never
            // equals an instance of this class.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            AppAgentOperationInfo otherOperationInfo = (AppAgentOperationInfo)obj;
            if (newOperations == otherOperationInfo.newOperations)
            {
                return cancelOperationIds == otherOperationInfo.cancelOperationIds;
            }

            // From here on, a null list on either side makes the objects unequal.
            if (newOperations == null || otherOperationInfo.newOperations == null)
            {
                return false;
            }

            if (cancelOperationIds == null || otherOperationInfo.cancelOperationIds == null)
            {
                return false;
            }

            // The lists are compared element by element, so two separate lists with equal
            // contents are equal here.
            if (!newOperations.SequenceEqual(otherOperationInfo.newOperations))
            {
                return false;
            }

            return cancelOperationIds.SequenceEqual(otherOperationInfo.cancelOperationIds);
        }

        public override int GetHashCode()
        {
            // The hash is built from the contents of the same two lists that Equals compares.
            return Objects.hash(new object[] { CollectionHelper.getJavaAlgorithmCollectionHashCode(this.newOperations), CollectionHelper.getJavaAlgorithmCollectionHashCode(this.cancelOperationIds) });
        }
    }
}

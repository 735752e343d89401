/*
 * Records a timestamp and, for each string type, a collection of ids to exclude. addToExcludeList
 * builds these per-type collections on demand.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.rest.controller.request
{
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;

    public class ApplicationDiagnosticDataInfo : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private long timestamp;
        /// <summary>
        /// Starts as an empty ADHashMap so that addToExcludeList can run on a fresh object.
        /// </summary>
        private ADMap<string, ICollection<long?>> aDDTypeVsExcludedIds = new ADHashMap<string, ICollection<long?>>();

        /// <summary>
        /// timestamp.Value throws an InvalidOperationException when null is passed.
        /// </summary>
        public ApplicationDiagnosticDataInfo(long? timestamp)
        {
            this.timestamp = timestamp.Value;
        }

        public ApplicationDiagnosticDataInfo()
        {
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual ADMap<string, ICollection<long?>> getADDTypeVsExcludedIds()
        {
            return this.aDDTypeVsExcludedIds;
        }

        public virtual void setADDTypeVsExcludedIds(ADMap<string, ICollection<long?>> typeVsExcludedIds)
        {
            this.aDDTypeVsExcludedIds = typeVsExcludedIds;
        }

        /// <summary>
        /// When the map gives null for the type, a new LinkedList is stored under that type first.
        /// Later calls with the same type then add to that same collection: for example, two calls
        /// with type "x" leave one list holding both ids.
        /// </summary>
        public virtual void addToExcludeList(string type, long? id)
        {
            ICollection<long?> excludeList = this.aDDTypeVsExcludedIds.get(type);
            if (excludeList == null)
            {
                excludeList = new LinkedList<long?>();
                this.aDDTypeVsExcludedIds.put(type, excludeList);
            }
            CollectionHelper.addToCollection(excludeList, id);
        }
    }
}

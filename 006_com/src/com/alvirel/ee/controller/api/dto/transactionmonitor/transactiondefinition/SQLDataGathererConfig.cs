using AlviRel.Utils.Wrappers;

using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    /// <summary>
    /// SQL Data gatherer configuration
    /// </summary>
    public class SQLDataGathererConfig : ADataGathererConfig, RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// Match applied to the SQL text; its matching rules are defined by StringMatch.
        /// </summary>
        private StringMatch match;
        /// <summary>
        /// Nullable; when it has no value, no statement type is excluded.
        /// </summary>
        private SQLStatementType? excludeType;
        /// <summary>
        /// Nullable elements, so individual entries in the array may have no value.
        /// </summary>
        private long?[] unresolvedBackendCallInfoIds;

        private string sqlQuery;
        private MethodInvocationDataGathererConfig[] methodDataGathererConfigs;

        public virtual StringMatch getMatch()
        {
            return match;
        }

        public virtual void setMatch(StringMatch match)
        {
            this.match = match;
        }

        public virtual SQLStatementType? getExcludeType()
        {
            return excludeType;
        }

        public virtual void setExcludeType(SQLStatementType? excludeType)
        {
            this.excludeType = excludeType;
        }

        public virtual long?[] getUnresolvedBackendCallInfoIds()
        {
            return unresolvedBackendCallInfoIds;
        }

        /// <summary>
        /// The params array is stored by reference, so later changes by the caller show through
        /// here.
        /// </summary>
        public virtual void setUnresolvedBackendCallInfoIds(params long?[] unresolvedBackendCallInfoIds)
        {
            this.unresolvedBackendCallInfoIds = unresolvedBackendCallInfoIds;
        }

        /// <summary>
        /// Gets the SQL query established for the SQL call.
        /// </summary>
        /// <returns>the SQL query established for the SQL call.</returns>
        public virtual string getSqlQuery()
        {
            return sqlQuery;
        }

        /// <summary>
        /// Sets the SQL query established for the SQL call.
        /// </summary>
        /// <param name="sqlQuery">the SQL query established for the SQL call .</param>
        public virtual void setSqlQuery(string sqlQuery)
        {
            this.sqlQuery = sqlQuery;
        }

        /// <summary>
        /// Gets the array of <seealso cref="MethodInvocationDataGathererConfig"/> objects.
        /// </summary>
        /// <returns><seealso cref="MethodInvocationDataGathererConfig"/> objects.</returns>
        public virtual MethodInvocationDataGathererConfig[] getMethodDataGathererConfigs()
        {
            return methodDataGathererConfigs;
        }

        /// <summary>
        /// Sets the array of <seealso cref="MethodInvocationDataGathererConfig"/> objects.
        /// </summary>
        /// <param name="methodDataGathererConfigs">are the <seealso cref="MethodInvocationDataGathererConfig"/></param>
        public virtual void setMethodDataGathererConfigs(params MethodInvocationDataGathererConfig[] methodDataGathererConfigs)
        {
            this.methodDataGathererConfigs = methodDataGathererConfigs;
        }

        /// <summary>
        /// Only the query and the method gatherers appear; match, exclude type and IDs are omitted.
        /// </summary>
        public override string ToString()
        {
            return "SQLDataGathererConfig{, sqlQuery='" + sqlQuery + "', methodDataGathererConfigs=" + CollectionHelper.arrayToString(methodDataGathererConfigs) + "}";
        }
    }
}

/*
 * Describes a backend call by its resolution info, owning application, meta-info and visualization
 * pairs, display name, creation time, and the ids of an application component, a component node or
 * a destination application. A private constructor uses a flag to decide whether its id argument
 * is the component id or the destination application id; the static factories and one public
 * constructor name those two cases. Identity rests solely on the persisted id: Equals and
 * GetHashCode read only getId, and toUnresolvedString embeds it in a marker string. Static helpers
 * build arrays of calls from resolution infos and build the cross-application marker.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.dto
{
    public class UnresolvedBackendCallInfo : APersistentObject, RalbevelSerializable
    {
    	private const long serialVersionUID = 1L;
		public const string UNRESOLVED  = "UNRESOLVED";
		/// <summary>
		/// With toUnresolvedString, id 42 yields "{[UNRESOLVED][42]}".
		/// </summary>
		public const string UNRESOLVED_PREFIX = "{[UNRESOLVED][";
		/// <summary>
		/// With getCrossAppResolvedString, application 7 yields "App:7".
		/// </summary>
		public const string TO_APPLICATION_PREFIX = "App:";
		public const string OVERFLOW_BACKEND_IDENTIFYING_PROP_KEY_PREFIX = "All other traffic for ";
		public const string OVERFLOW_BACKEND_IDENTIFYING_PROP_VALUE = "Reason: Backend limit reached";
		public const string IS_DB2_ZOS = "is-db2-zos";
        public const int IDENTIFYING_PROPERTIES_OVERFLOW_LIMIT = 760;

        private string discovered;
        private NodeResolutionInfo resolutionInfo;
        private NameValuePair[] metaInfo;
        private long applicationId;
        private long createdOn;
        private string displayName;
        private NameValuePair[] visualizationProperties;

        private long applicationComponentNodeId;
        private long applicationComponentId;
        private long destinationApplicationId;

        /// <summary>
        /// Leaves the id unset; because of params, calling it with no pairs stores an empty array,
        /// while passing null explicitly stores null.
        /// </summary>
        public UnresolvedBackendCallInfo(NodeResolutionInfo resolutionInfo, long applicationId, params NameValuePair[] metaInfo)
        {
            this.resolutionInfo = resolutionInfo;
            this.applicationId = applicationId;
            this.metaInfo = metaInfo;
        }

        /// <summary>
        /// Treats the second argument as a component id, the same as createBackendResolvedToTier.
        /// </summary>
        public UnresolvedBackendCallInfo(long id, long applicationComponentId, NodeResolutionInfo resolutionInfo)
            : this(id, applicationComponentId, resolutionInfo, true)
        {
        }

        /// <summary>
        /// Chains to the id-only constructor first, then sets exactly one of the two ids; the other
        /// keeps its default of 0.
        /// </summary>
        private UnresolvedBackendCallInfo(long id, long appOrComponentId, NodeResolutionInfo resolutionInfo, bool isComponent)
            : this(id)
        {
            // With isComponent false, as from createBackendResolvedToApp, the value goes to
            // destinationApplicationId and applicationComponentId stays 0.
            if (isComponent)
            {
                setApplicationComponentId(appOrComponentId);
            }
            else
            {
                setDestinationApplicationId(appOrComponentId);
            }
            setResolutionInfo(resolutionInfo);
        }

        public static UnresolvedBackendCallInfo createBackendResolvedToApp(long id, long appId, NodeResolutionInfo resolutionInfo)
        {
            return new UnresolvedBackendCallInfo(id, appId, resolutionInfo, false);
        }

        public static UnresolvedBackendCallInfo createBackendResolvedToTier(long id, long componentId, NodeResolutionInfo resolutionInfo)
        {
            return new UnresolvedBackendCallInfo(id, componentId, resolutionInfo, true);
        }

        public UnresolvedBackendCallInfo(long id, NodeResolutionInfo resolutionInfo)
            : this(id)
        {
            setResolutionInfo(resolutionInfo);
        }

        /// <summary>
        /// Copies field values, so the two arrays are shared with the source rather than
        /// duplicated. discovered and destinationApplicationId are not copied and keep their
        /// defaults.
        /// </summary>
        public UnresolvedBackendCallInfo(UnresolvedBackendCallInfo call)
        {
            this.applicationId = call.getApplicationId();
            this.displayName = call.getDisplayName();
            this.applicationComponentId = call.getApplicationComponentId();
            this.applicationComponentNodeId = call.getApplicationComponentNodeId();
            this.metaInfo = call.getMetaInfo();
            this.resolutionInfo = call.getResolutionInfo();
            this.visualizationProperties = call.getVisualizationProperties();
            this.createdOn = call.getCreatedOn();
            // Id and version are carried over through the base setters, so the copy equals the
            // source under Equals.
            this.setId(call.getId());
            this.setVersion(call.getVersion());
        }

        public UnresolvedBackendCallInfo()
        {
        }

        public UnresolvedBackendCallInfo(long id)
        {
            this.setId(id);
        }

        public virtual string getDiscovered()
        {
            return discovered;
        }

        public virtual void setDiscovered(string discovered)
        {
            this.discovered = discovered;
        }

        public virtual long getApplicationId()
        {
            return applicationId;
        }

        public virtual void setApplicationId(long applicationId)
        {
            this.applicationId = applicationId;
        }

        public virtual NodeResolutionInfo getResolutionInfo()
        {
            return resolutionInfo;
        }

        public virtual void setResolutionInfo(NodeResolutionInfo resolutionInfo)
        {
            this.resolutionInfo = resolutionInfo;
        }

        public virtual NameValuePair[] getMetaInfo()
        {
            return metaInfo;
        }

        /// <summary>
        /// Because of params, calling setMetaInfo() with no arguments stores an empty array rather
        /// than null.
        /// </summary>
        public virtual void setMetaInfo(params NameValuePair[] metaInfo)
        {
            this.metaInfo = metaInfo;
        }

        public virtual long getCreatedOn()
        {
            return createdOn;
        }

        public virtual void setCreatedOn(long createdOn)
        {
            this.createdOn = createdOn;
        }

        public virtual void setDisplayName(string displayName)
        {
            this.displayName = displayName;
        }

        public virtual string getDisplayName()
        {
            return displayName;
        }

        public virtual void setVisualizationProperties(NameValuePair[] visualizationProperties)
        {
            this.visualizationProperties = visualizationProperties;
        }

        public virtual NameValuePair[] getVisualizationProperties()
        {
            return visualizationProperties;
        }

        public static UnresolvedBackendCallInfo[] getCallsFromNodeResolutionInfos(long applicationId, params NodeResolutionInfo[] infos)
        {
            // A null argument gives an empty array instead of null.
            if (infos == null)
            {
                return new UnresolvedBackendCallInfo[0];
            }
            UnresolvedBackendCallInfo[] calls = new UnresolvedBackendCallInfo[infos.Length];
            {
                int i = 0;
                for (; i < infos.Length; i++)
                {
                    // Each call gets only the shared application id and its own resolution info,
                    // so calls[i] wraps infos[i]; ids stay unset, and a null entry yields a call
                    // with null resolution info.
                    UnresolvedBackendCallInfo call = new UnresolvedBackendCallInfo();
                    call.setApplicationId(applicationId);
                    call.setResolutionInfo(infos[i]);
                    calls[i] = call;
                }
            }
            return calls;
        }

        public virtual long getApplicationComponentId()
        {
            return applicationComponentId;
        }

        public virtual void setApplicationComponentId(long applicationComponentId)
        {
            this.applicationComponentId = applicationComponentId;
        }

        public virtual long getApplicationComponentNodeId()
        {
            return applicationComponentNodeId;
        }

        public virtual void setApplicationComponentNodeId(long applicationComponentNodeId)
        {
            this.applicationComponentNodeId = applicationComponentNodeId;
        }

        public virtual long getDestinationApplicationId()
        {
            return destinationApplicationId;
        }

        public virtual void setDestinationApplicationId(long destinationApplicationId)
        {
            this.destinationApplicationId = destinationApplicationId;
        }

        public override TransactionFlowItemIdentifier constructTransactionFlowItemIdentifier()
        {
            TransactionFlowItemIdentifier id = new TransactionFlowItemIdentifier();
            // Keyed by this call's id and marked as not a component.
            id.setUnresolvedBackendCallId(getId());
            id.setComponentIdentifier(false);
            return id;
        }

        public override int GetHashCode()
        {
            // Hashes only the id, matching Equals, so calls with equal ids land in the same bucket
            // whatever their other fields hold.
            return ((long?)getId()).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // A null argument fails the type test and returns false; any
            // UnresolvedBackendCallInfo, subclass instances included, with the same id is equal,
            // even if every other field differs.
            if (obj is UnresolvedBackendCallInfo)
            {
                UnresolvedBackendCallInfo other = (UnresolvedBackendCallInfo)obj;
                return getId() == other.getId();
            }
            return false;
        }

        public virtual string toUnresolvedString()
        {
            return UNRESOLVED_PREFIX + getId() + "]}";
        }

        public static string getCrossAppResolvedString(long toApplicationId)
        {
            return TO_APPLICATION_PREFIX + Convert.ToString(toApplicationId);
        }

        public override string ToString()
        {    
            // discovered and destinationApplicationId are left out.
            return "UnresolvedBackendCallInfo [id=" + getId() + ", resolutionInfo=" + resolutionInfo + ", metaInfo=" + CollectionHelper.arrayToString(metaInfo) + ", applicationId=" + applicationId + ", createdOn=" + createdOn + ", displayName=" + displayName + ", visualizationProperties=" + CollectionHelper.arrayToString(visualizationProperties) + ", applicationComponentNodeId=" + applicationComponentNodeId + ", applicationComponentId=" + applicationComponentId + "]";
        }

    }
}

/*
 * Two serializable holders carry exit-call backend resolution data. AppAgentExitCallInfo bundles a
 * configuration timestamp, several backend and component id arrays, two flags and one
 * ExitCallInfo, all exposed through get/set pairs that store the given references without copying
 * or checking them. ExitCallInfo keeps two lists of UnresolvedBackendCallInfo entries, a main one
 * and a cross-app one, plus a list of federated resolved backends. Each entry list is held either
 * as a ready array or as compressed bytes with their original and compressed lengths. Its getters
 * return the ready array when one is set and otherwise decode the compressed form on demand, so a
 * caller may fill either form.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.federation;
using com.alvirel.ee.util.compress;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.util.collections ;

namespace com.alvirel.ee.rest.controller.request
{
    /// <summary>
    /// Plain data carrier: neither the constructor nor any setter validates input, so every field
    /// stays at its default (0, false or null) until it is set.
    /// </summary>
    public class AppAgentExitCallInfo : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {

        private const long serialVersionUID = 1L;

        /// <summary>
        /// Sentinel -1, distinct from COMP_ID_FOR_UNRESOLVED_BACKEND (0) below, so the two cases
        /// can be told apart by value.
        /// </summary>
        public const long COMP_ID_FOR_NON_EXISTENT_BACKEND = -1;
        /// <summary>
        /// returned when we don't bother to resolve, which is the case for small controllers (controller with only one node tier) </summary>
        public const long COMP_ID_FOR_UNRESOLVED_BACKEND = 0;

        /// <summary>
        /// Carried as given and printed by ToString under the key "timestamp"; this class never
        /// compares or updates it.
        /// </summary>
        private long configurationTimestamp;

        /// <summary>
        /// exitCall backends to resolve to an component id. </summary>
        private long[] exitCallBackendIdsToResolveToComponent;

        /// <summary>
        /// Set independently of the id array above; nothing here checks that the two arrays have
        /// the same length.
        /// </summary>
        private bool[] exitCallBackendIdsHistoricalState;

        // flag stating whether this reponse contained a full backend resolution map.
        private bool fullBackendResolutionMapResponse;

        /// <summary>
        /// Like the other arrays, this is stored by reference, so a caller that changes the array
        /// after setting it changes what the getter returns.
        /// </summary>
        private long[] resolvedBackendComponentIds;
        private long[] agentSelfResolutionBackendIds;

        /// <summary>
        /// May be null; ToString prints "null" for it instead of calling into it.
        /// </summary>
        private ExitCallInfo exitCallInfo;

        // Flag if backend reresolution is enabled for large controller
        private bool backendReresolutionEnabledForLargeController;
        /// <summary>
        /// Leaves every field at its default; values arrive only through the setters.
        /// </summary>
        public AppAgentExitCallInfo()
        {
        }

        public virtual long getConfigurationTimestamp()
        {
            return configurationTimestamp;
        }

        public virtual void setConfigurationTimestamp(long configurationTimestamp)
        {
            this.configurationTimestamp = configurationTimestamp;
        }

        public virtual long[] getExitCallBackendIdsToResolveToComponent()
        {
            return exitCallBackendIdsToResolveToComponent;
        }

        public virtual void setExitCallBackendIdsToResolveToComponent(long[] backendIds)
        {
            this.exitCallBackendIdsToResolveToComponent = backendIds;
        }

        public virtual bool[] getExitCallBackendIdsHistoricalState()
        {
            return exitCallBackendIdsHistoricalState;
        }

        public virtual void setExitCallBackendIdsHistoricalState(bool[] exitCallBackendIdsHistoricalState)
        {
            this.exitCallBackendIdsHistoricalState = exitCallBackendIdsHistoricalState;
        }

        public virtual bool isFullBackendResolutionMapResponse()
        {
            return fullBackendResolutionMapResponse;
        }

        public virtual void setFullBackendResolutionMapResponse(bool isFullBackendResolutionMapResponse)
        {
            this.fullBackendResolutionMapResponse = isFullBackendResolutionMapResponse;
        }

        public virtual long[] getResolvedBackendComponentIds()
        {
            return resolvedBackendComponentIds;
        }

        public virtual void setResolvedBackendComponentIds(long[] componentIds)
        {
            this.resolvedBackendComponentIds = componentIds;
        }

        public virtual long[] getAgentSelfResolutionBackendIds()
        {
            return agentSelfResolutionBackendIds;
        }

        public virtual void setAgentSelfResolutionBackendIds(long[] agentSelfResolutionBackendIds)
        {
            this.agentSelfResolutionBackendIds = agentSelfResolutionBackendIds;
        }

        public virtual ExitCallInfo getExitCallInfo()
        {
            return exitCallInfo;
        }

        public virtual void setExitCallInfo(ExitCallInfo exitCallInfo)
        {
            this.exitCallInfo = exitCallInfo;
        }

        public virtual bool isBackendReresolutionEnabledForLargeController()
        {
            return backendReresolutionEnabledForLargeController;
        }

        public virtual void setBackendReresolutionEnabledForLargeController(bool backendReresolutionEnabledForLargeController)
        {
            this.backendReresolutionEnabledForLargeController = backendReresolutionEnabledForLargeController;
        }

        public override string ToString()
        {
            // Arrays go through ArrayUtils.arrayFriendlyToString because concatenating an array
            // directly in C# would print only its type name.
            return "AppAgentExitCallInfo {timestamp=" + configurationTimestamp + ", exitCallBackendIdsToResolveToComponent=" + ArrayUtils.arrayFriendlyToString(exitCallBackendIdsToResolveToComponent) + ", exitCallBackendIdsHistoricalState=" + ArrayUtils.arrayFriendlyToString(exitCallBackendIdsHistoricalState) + ", fullBackendResolutionMapResponse=" + fullBackendResolutionMapResponse + ", resolvedBackendComponentIds=" + ArrayUtils.arrayFriendlyToString(resolvedBackendComponentIds) + ", agentSelfResolutionBackendIds=" + ArrayUtils.arrayFriendlyToString(agentSelfResolutionBackendIds) + ", exitCallInfo=" + (exitCallInfo == null ? "null" : exitCallInfo.ToString()) + ", backendReresolutionEnabledForLargeController=" + backendReresolutionEnabledForLargeController + "}";
        }
    }

    /// <summary>
    /// Each of the two entry lists has two storage forms: a decoded array, or compressed bytes plus
    /// an original and a compressed length. A set decoded array always wins. Otherwise a positive
    /// original length leads to decoding, and zero or less yields an empty array.
    /// </summary>
    public class ExitCallInfo : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {

        private const long serialVersionUID = 1L;

        /// <summary>
        /// Decoded arrays; when one is null, the matching compressed bytes and lengths are used
        /// instead.
        /// </summary>
        private UnresolvedBackendCallInfo[] resolutionInfo;
        private UnresolvedBackendCallInfo[] crossAppResolutionInfo;
        /// <summary>
        /// Stored and returned by reference, and not included in ToString.
        /// </summary>
        private IList<FederatedResolvedBackendResolution> federatedResolvedBackends;

        /// <summary>
        /// These are internal rather than private, so other code in the same assembly can read them
        /// without the getters. An originalLength of 0 or less makes the main compressed form count
        /// as empty.
        /// </summary>
        internal int originalLength;
        internal int compressedLength;
        internal int crossAppOriginalLength;
        internal int crossAppCompressedLength;

        public ExitCallInfo()
        {
        }

        /// <summary>
        /// Example: with resolutionInfo null, originalLength 0 and compressed bytes present, a new
        /// empty array is returned and the bytes are never looked at. This method does not store a
        /// decoded result in resolutionInfo.
        /// </summary>
        public virtual UnresolvedBackendCallInfo[] getResolutionInfo()
        {
            if (resolutionInfo != null)
            {
                return resolutionInfo;
            }
            if (originalLength <= 0)
            {
                return new UnresolvedBackendCallInfo[0];
            }
            else
            {
                // The main list passes the whole object to the helper, whereas the cross-app
                // getter passes its lengths and bytes explicitly.
                return ExitCallInfoHelper.decompress(this);
            }
        }

        public virtual void setResolutionInfo(UnresolvedBackendCallInfo[] resolutionInfo)
        {
            this.resolutionInfo = resolutionInfo;
        }

        /// <summary>
        /// A null argument returns early and leaves any earlier lengths and bytes untouched.
        /// Otherwise the three values are copied out of the CompressedObject through the setters,
        /// replacing all three.
        /// </summary>
        public virtual void setCompressedResolutionInfo(CompressedObject compressedIpInfo)
        {
            if (compressedIpInfo == null)
            {
                return;
            }
            setOriginalLength(compressedIpInfo.getOriginalLength());
            setCompressedLength(compressedIpInfo.getCompressedLength());
            setCompressedResolutionInfo(compressedIpInfo.getCompressedBytes());
        }

        /// <summary>
        /// Compressed form of the main entry list; it is read only when resolutionInfo is null and
        /// originalLength is positive.
        /// </summary>
        internal byte[] compressedResolutionInfo;

        public virtual byte[] getCompressedResolutionInfo()
        {
            return compressedResolutionInfo;
        }

        /// <summary>
        /// Sets only the bytes. originalLength must also be positive, or getResolutionInfo returns
        /// an empty array.
        /// </summary>
        public virtual void setCompressedResolutionInfo(byte[] compressedResolutionInfo)
        {
            this.compressedResolutionInfo = compressedResolutionInfo;
        }

        public virtual int getOriginalLength()
        {
            return originalLength;
        }

        public virtual void setOriginalLength(int originalLength)
        {
            this.originalLength = originalLength;
        }

        public virtual int getCompressedLength()
        {
            return compressedLength;
        }

        public virtual void setCompressedLength(int compressedLength)
        {
            this.compressedLength = compressedLength;
        }

        public virtual IList<FederatedResolvedBackendResolution> getFederatedResolvedBackends()
        {
            return federatedResolvedBackends;
        }

        public virtual void setFederatedResolvedBackends(IList<FederatedResolvedBackendResolution> federatedResolvedBackends)
        {
            this.federatedResolvedBackends = federatedResolvedBackends;
        }

        /// <summary>
        /// Uses the same precedence as getResolutionInfo on the cross-app fields: decoded array
        /// first, then an empty array when crossAppOriginalLength &lt;= 0, and otherwise decoding
        /// from the cross-app bytes.
        /// </summary>
        public virtual UnresolvedBackendCallInfo[] getCrossAppResolutionInfo()
        {
            if (crossAppResolutionInfo != null)
            {
                return crossAppResolutionInfo;
            }
            if (crossAppOriginalLength <= 0)
            {
                return new UnresolvedBackendCallInfo[0];
            }
            return ExitCallInfoHelper.decompress(crossAppOriginalLength, crossAppCompressedLength, compressedCrossAppResolutionInfo);
        }

        public virtual void setCrossAppResolutionInfo(UnresolvedBackendCallInfo[] crossAppResolutionInfo)
        {
            this.crossAppResolutionInfo = crossAppResolutionInfo;
        }

        /// <summary>
        /// Null is ignored; otherwise all three cross-app values are replaced from the
        /// CompressedObject.
        /// </summary>
        public virtual void setCompressedCrossAppResolutionInfo(CompressedObject compressedInfo)
        {
            if (compressedInfo == null)
            {
                return;
            }
            setCrossAppOriginalLength(compressedInfo.getOriginalLength());
            setCrossAppCompressedLength(compressedInfo.getCompressedLength());
            setCompressedCrossAppResolutionInfo(compressedInfo.getCompressedBytes());
        }

        internal byte[] compressedCrossAppResolutionInfo;

        public virtual byte[] getCompressedCrossAppResolutionInfo()
        {
            return compressedCrossAppResolutionInfo;
        }

        /// <summary>
        /// Sets only the bytes; crossAppOriginalLength must also be positive for
        /// getCrossAppResolutionInfo to decode them.
        /// </summary>
        public virtual void setCompressedCrossAppResolutionInfo(byte[] compressedCrossAppResolutionInfo)
        {
            this.compressedCrossAppResolutionInfo = compressedCrossAppResolutionInfo;
        }

        public virtual int getCrossAppOriginalLength()
        {
            return crossAppOriginalLength;
        }

        public virtual void setCrossAppOriginalLength(int crossAppOriginalLength)
        {
            this.crossAppOriginalLength = crossAppOriginalLength;
        }

        public virtual int getCrossAppCompressedLength()
        {
            return crossAppCompressedLength;
        }

        public virtual void setCrossAppCompressedLength(int crossAppCompressedLength)
        {
            this.crossAppCompressedLength = crossAppCompressedLength;
        }

        /// <summary>
        /// Calls both getters, so printing an object that holds only compressed data decodes it.
        /// Main entries print as (id,component id,resolution info), and cross-app entries print as
        /// (id,destination application id,resolution info).
        /// </summary>
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();
            buffer.Append("ExitCallInfo {");
            var resolutionInfos = getResolutionInfo();
            if (resolutionInfos != null)
            {
                buffer.Append("resolutionInfo (backend id, component id, resolution info)={");
                foreach (UnresolvedBackendCallInfo info in resolutionInfos)
                {
                    // The cast to object selects the Append(object) overload, which prints the
                    // value through its ToString.
                    buffer.Append('(').Append(info.getId()).Append(',').Append(info.getApplicationComponentId()).Append(',').Append((object)info.getResolutionInfo()).Append(") ");
                }
                buffer.Append('}');
            }

            var crossAppResolutionInfos = getCrossAppResolutionInfo();
            if (crossAppResolutionInfos != null)
            {
                buffer.Append("cross-app resolutionInfo (backend id, destination application id, resolution info)={");
                foreach (UnresolvedBackendCallInfo info in crossAppResolutionInfos)
                {
                    buffer.Append('(').Append(info.getId()).Append(',').Append(info.getDestinationApplicationId()).Append(',').Append((object)info.getResolutionInfo()).Append(") ");
                }
                buffer.Append('}');
            }

            // Each pair of lengths is printed only when its original length is positive, which is
            // this class's own test for a compressed form being present.
            if (originalLength > 0)
            {
                buffer.Append(", originalLength=").Append(originalLength);
                buffer.Append(", compressedLength=").Append(compressedLength);
            }
            if (crossAppOriginalLength > 0)
            {
                buffer.Append(", crossAppOriginalLength=").Append(crossAppOriginalLength);
                buffer.Append(", crossAppCompressedLength=").Append(crossAppCompressedLength);
            }
            buffer.Append('}');
            return buffer.ToString();
        }
    }
}

/*
 * Turns a transaction identifier into its parts: a request GUID, an exit-sequence string and a
 * chain of caller links, or just the GUID when the text is a plain id. Everything is filled by
 * reset, which the constructor calls. For a correlation header, parseHeaders splits the text into
 * a key/value map, readCallerChain builds ComponentLink entries from parallel lists in that map,
 * and calculateHashCode folds the parts into a cached hash. Equals compares the same three parts
 * that feed the hash, and GetHashCode returns the value cached by the last reset.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class TransactionIdentifier : ITransactionIdentifier
    {
        private string requestGuid;
        private string snapshotSequenceString;
        /// <summary>
        /// Set only by calculateHashCode during reset and returned unchanged by GetHashCode, so it
        /// reflects the parts as of the last reset.
        /// </summary>
        private int cachedHashCode;
        private IList<ComponentLink> callerChain = AgentCollectionHelper.emptyList<ComponentLink>();
        private string transactionId;

        public TransactionIdentifier(string transactionId, bool isCorrelationHeader)
        {
            reset(transactionId, isCorrelationHeader);
        }

        /// <summary>
        /// A correlation header fills all three parts; a plain ID sets the GUID and clears the
        /// other fields, while the hash then covers just the GUID.
        /// </summary>
        public virtual void reset(string transactionId, bool isCorrelationHeader)
        {
            this.transactionId = transactionId;
            if (isCorrelationHeader)
            {
                ADMap<string, string> headers = parseHeaders(transactionId);
                requestGuid = headers.get("guid");
                snapshotSequenceString = headers.get("exitguid");
                callerChain = readCallerChain(headers);
                calculateHashCode(requestGuid, snapshotSequenceString, callerChain);
            }
            else
            {
                requestGuid = transactionId;
                snapshotSequenceString = null;
                callerChain = AgentCollectionHelper.emptyList<ComponentLink>();
                calculateHashCode(requestGuid, null, null);
            }
        }

        /// <summary>
        /// Folds the parts in a fixed order with the 31 * h + part step: GUID first, then each link
        /// in chain order, then the exit-sequence string. For example, with a GUID hash of 5, one
        /// link hashing to 2 and a snapshot hash of 3, the result is 5, then 31*5+2=157, then
        /// 31*157+3=4870.
        /// </summary>
        private void calculateHashCode(string requestGuid, string snapshotSequenceString, IList<ComponentLink> callerChain)
        {
            if (requestGuid != null)
            {
                cachedHashCode = requestGuid.GetHashCode();
            }
            if (callerChain != null && callerChain.Count > 0)
            {
                foreach (ComponentLink cl in callerChain)
                {
                    cachedHashCode = 31 * cachedHashCode + cl.GetHashCode();
                }
            }
            if (snapshotSequenceString != null)
            {
                cachedHashCode = 31 * cachedHashCode + snapshotSequenceString.GetHashCode();
            }
        }

        /// <summary>
        /// Treats cidfrom, etypeorder, esubtype and cidto as parallel comma-separated lists, so
        /// index i of each describes one caller-to-callee hop.
        /// </summary>
        protected internal virtual IList<ComponentLink> readCallerChain(ADMap<string, string> headers)
        {
            ADImmutableObjectList<ComponentLink> chain = new ADImmutableObjectList<ComponentLink>();
            IList<string> headerComponentsFrom = parseHeader(headers.get("cidfrom"));
            IList<string> headerTypesFrom = parseHeader(headers.get("etypeorder"));
            IList<string> headerExitSubTypesFrom = parseHeader(headers.get("esubtype"));
            IList<string> headerComponentsTo = parseHeader(headers.get("cidto"));
            ADMap<int?, string> threadChain = null;
            // The flag is read once, so the thread-chain parsing and the per-link assignment below
            // both use the same setting.
            bool isAsyncCorrelationEnabled = TransactionMonitoringService.useNewAsyncCorrelation;
            if (isAsyncCorrelationEnabled)
            {
                threadChain = ThreadChainParserUtil.parseThreadChain(headers.get("tcop"));
            }
            // When the list lengths disagree, an empty chain is returned rather than a partial
            // one.
            if (headerComponentsFrom.Count != headerComponentsTo.Count)
            {
                return chain;
            }
            if (headerTypesFrom.Count != headerComponentsFrom.Count)
            {
                return chain;
            }
            // The subtype list may be absent (empty), but if present it must match the other lists
            // in length.
            if (headerExitSubTypesFrom.Count != 0 && headerExitSubTypesFrom.Count != headerComponentsFrom.Count)
            {
                return chain;
            }
            for (int i = 0; i < headerComponentsFrom.Count; i++)
            {
                string fromCompID = headerComponentsFrom[i];
                string toCompID = headerComponentsTo[i];
                TransactionExitPointType? type = EnumHelper.getEnum<TransactionExitPointType>(typeof(TransactionExitPointType), headerTypesFrom[i]);
                if (headerExitSubTypesFrom.Count == 0)
                {
                    EnumHelper.getName<TransactionExitPointType>((int)type.Value, type);
                }
                else
                {
                    _ = headerExitSubTypesFrom[i];
                }
                ComponentLink link = new ComponentLink(fromCompID, toCompID, type);
                if (isAsyncCorrelationEnabled && threadChain != null)
                {
                    // Thread-chain entries are keyed from 1, so the link at index 0 takes entry 1.
                    link.setLatestThreadAddId(threadChain.get(i + 1));
                }
                chain.Add(link);
            }
            // A missing or unparseable donotresolve value counts as false. When it is true, a last
            // hop from the final callee to this agent's own component ID is appended, reusing the
            // last exit type. For example, with cidto "A,B" the added link runs from B to the
            // local component.
            if (headerComponentsTo.Count > 0 && StringOperations.safeParseBoolean(headers.get("donotresolve"), false))
            {
                chain.Add(new ComponentLink(headerComponentsTo[(headerComponentsTo.Count - 1)], TransactionMonitoringService.getComponentIDString(), EnumHelper.getEnum<TransactionExitPointType>(typeof(TransactionExitPointType), headerTypesFrom[(headerTypesFrom.Count - 1)])));
            }
            return chain;
        }

        protected internal virtual IList<string> parseHeader(string header)
        {
            return StringOperations.parseCommaSeparatedString(header);
        }

        /// <summary>
        /// Splits on '*' into entries and each entry on '=' into key and value. For example,
        /// "guid=g1*exitguid=e1" gives guid→g1 and exitguid→e1, and an entry with no '=' maps its
        /// key to an empty string.
        /// </summary>
        private ADMap<string, string> parseHeaders(string aggregateHeader)
        {
            ADMap<string, string> headers = new ADHashMap<string, string>();
            IStringTokenizer aggTokenizer = StringOperations.createStringTokenizer(aggregateHeader, "*");
            while (aggTokenizer.hasMoreTokens())
            {
                IStringTokenizer tokenizer = StringOperations.createStringTokenizer(aggTokenizer.nextToken(), "=");
                string key = tokenizer.nextToken();
                if (tokenizer.hasMoreTokens())
                {
                    headers.put(key, tokenizer.nextToken());
                }
                else
                {
                    headers.put(key, "");
                }
            }
            return headers;
        }

        public override int GetHashCode()
        {
            return cachedHashCode;
        }

        public virtual string getRequestGuid()
        {
            return requestGuid;
        }

        public virtual string getPrimarySnapshotSequenceString()
        {
            return snapshotSequenceString;
        }

        /// <summary>
        /// The text this identifier was read from: the correlation header, or the plain id.
        /// </summary>
        public virtual string getRequestGuidOrCorrelationHeader()
        {
            return transactionId;
        }

        public virtual IList<ComponentLink> getCallerChain()
        {
            return callerChain;
        }

        /// <summary>
        /// Accepts any ITransactionIdentifier and compares GUID, exit-sequence string and caller
        /// chain with null-tolerant helpers. The raw text from getRequestGuidOrCorrelationHeader is
        /// not part of the comparison.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is ITransactionIdentifier)
            {
                ITransactionIdentifier o = (ITransactionIdentifier)other;
                return EqualsUtil.safeCompareStrings(requestGuid, o.getRequestGuid()) && EqualsUtil.safeCompareStrings(snapshotSequenceString, o.getPrimarySnapshotSequenceString()) && EqualsUtil.safeCompareCollections(callerChain, o.getCallerChain());
            }
            else
            {
                return false;
            }
        }

        public override string ToString()
        {
            return "";
        }
    }
}

using com.alvirel.ee.service.analytics.collector.limiter;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.service.analytics.collector {
    /// <summary>
    /// An analytics event data spy for a single transaction that stores a collection of key/value data associated with the transaction and contributes an json element to
    /// the overall analytics event data json that represents the key/value data the <code>buildJson</code> method is called.
    /// The class is not thread safe and synchronization needs to be provided externally. Similarly, to maintain memory low watermark repeated calls to <code>spy</code>
    /// produce the same <code>StringBuilder</code> object that has been mutated to represent latest status as observed by the <code>spyMethod</code> call.
    /// However, the <code>buildJson</code> method can be called only once must be called.
    /// </summary>
    public abstract class KeyValueSpy : DynamicFieldSpy {

        internal readonly ADMap<string, object> accumulatedData;
        internal readonly object nullValueMarker;

        public KeyValueSpy(ADMap<string, object> accumulatedData, object nullValueMarker, stringSizeLimiter charSequenceSizeLimiter) : base(charSequenceSizeLimiter) {
            this.accumulatedData = accumulatedData;
            this.nullValueMarker = nullValueMarker;
        }

        internal virtual void populateAccumulatedData(string key, object value) {
            // put returns the previous value. A repeated key turns the entry into a list holding
            // every value in the order it was added.
            var existingPayloadValue = accumulatedData.put(key, value);
            if (existingPayloadValue != null) {
                if (CollectionHelper.IsArrayListInstance(existingPayloadValue)) {
                    ((List<object>) existingPayloadValue).Add(value);
                    // Stores the grown list back, because put above replaced it with the single
                    // new value.
                    accumulatedData.put(key, existingPayloadValue);
                    return;
                }
                var valueList = new List<object>(4);
                valueList.Add(existingPayloadValue);
                valueList.Add(value);
                accumulatedData.put(key, valueList);
            }
        }

        internal virtual void spyElement(StringBuilder sb, int index, string key, object value) {
            if (index > 0) {
                sb.Append(',');
            }
            appendNullable(sb, key);
            sb.Append(':');
            appendValue(sb, value);
        }

        void appendValue(StringBuilder sb, object value) {
            // Compared by reference: the marker object stands for a value that was explicitly null
            // and is written as JSON null.
            if (value == this.nullValueMarker) {
                this.appendSizeLimitedNullable(sb, null);
            }
            else if (CollectionHelper.IsArrayListInstance(value)) {
                var list = (List<object>) value;
                int size = list.Count;
                sb.Append('[');
                for (int i = 0; i < size; i++) {
                    if (i > 0) {
                        sb.Append(',');
                    }
                    var element = list[i];
                    // Entries are cleared as they are written, so the list cannot be written a
                    // second time and its elements can be released early.
                    list[i] = null;
                    this.appendSizeLimitedNullable(sb, element == this.nullValueMarker ? null : element);
                }
                sb.Append(']');
            }
            else {
                this.appendSizeLimitedNullable(sb, value);
            }
        }

        /// <summary>
        /// Writes nothing for an empty map; otherwise the data goes under rootKey as a JSON object.
        /// rootKey is inserted without escaping.
        /// </summary>
        internal virtual void buildJson(StringBuilder sb, string rootKey) {
            if (accumulatedData.Count == 0) {
                return;
            }
            appendArrayElement(sb);
            sb.Append("\"" + rootKey + "\":{\n");
            SpyHelper.iterateAccumulatedData(this, sb, accumulatedData);
            sb.Append("\n}");
        }

        internal virtual void clear() {
            accumulatedData.clear();
        }
    }
}

/*
 * Writes values into JSON text. Numbers, booleans and null are kept as they are, and every other
 * value goes through its string form, which a size limiter may shorten with a trailing "..."
 * marker before it is escaped and appended.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.service.analytics.collector.limiter;
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using System.Text;

namespace com.alvirel.ee.service.analytics.collector {
public abstract class DynamicFieldSpy : AbstractSpy {

    protected internal const string ABBREVIATION_SUFFIX = "...";
    protected internal stringSizeLimiter charSequenceSizeLimiter;

    protected internal DynamicFieldSpy(stringSizeLimiter charSequenceSizeLimiter) {
        this.charSequenceSizeLimiter = charSequenceSizeLimiter;
    }

    internal virtual StringBuilder appendSizeLimitedNullable(StringBuilder sb, object optObject) {
        // Null, numeric and boxed bool values skip the limiter and go to appendNullable unchanged.
        if (optObject == null || ReflectionUtilityCommon.isNumber(optObject) || optObject is bool?) {
            return AbstractSpy.appendNullable(sb, optObject);
        }
        if (optObject is string) {
            this.abbreviateAndAppendNullable(sb, (string) optObject);
        }
        else {
            this.abbreviateAndAppendNullable(sb, optObject.ToString());
        }
        return sb;
    }

    internal virtual void abbreviateAndAppendNullable(StringBuilder sb, string charSequence, int startInclusive, int endExclusive) {
        var offset = this.charSequenceSizeLimiter.getSizeLimitedOffset(charSequence, startInclusive, endExclusive);
        // A negative offset means the range fits, so it is appended whole.
        if (offset < 0) {
            AbstractSpy.escapeAndAppendNullable(sb, charSequence, startInclusive, endExclusive);
            return;
        }
        // A non-negative offset is the exclusive end allowed for the range. The cut moves three
        // characters back to make room for the suffix, so start 0 and offset 10 give seven
        // characters plus "..." for ten in total.
        if (offset - startInclusive > ABBREVIATION_SUFFIX.Length) {
            AbstractSpy.escapeAndAppendNullable(sb, charSequence, startInclusive, offset - ABBREVIATION_SUFFIX.Length, ABBREVIATION_SUFFIX);
            return;
        }
        // When the allowed span is three characters or fewer, the text is only truncated at the
        // offset, with no suffix.
        AbstractSpy.escapeAndAppendNullable(sb, charSequence, startInclusive, offset);
    }

    void abbreviateAndAppendNullable(StringBuilder sb, string charSequence) {
        this.abbreviateAndAppendNullable(sb, charSequence, 0, charSequence.Length);
    }
}
}

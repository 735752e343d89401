/*
 * Forwards its members to a wrapped IErrorObject fixed at construction. The error key, unique key
 * string, event summary and event detail are requested from the wrapped object on first use and
 * then kept in fields, so later calls return the stored value without reaching it. The other
 * getters and all setters call through every time. Hash code, equality and ToString also rest on
 * the wrapped object.
 */
using System;
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.util.reflect;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    public sealed class ProxyErrorObject : com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject
    {
        /// <summary>
        /// Caches for the four lazily read values; null means not yet read, so a null from the
        /// wrapped object is requested again on every call.
        /// </summary>
        private string uniqueKey;
        private string summary;
        private string purpose;
        private com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject realErrorObject;
        private com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorKey errorKey;

        /// <summary>
        /// No setter replaces the wrapped object, so the cached fields always come from this one
        /// target.
        /// </summary>
        public ProxyErrorObject(com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject realErrorObject)
        {
            this.realErrorObject = realErrorObject;
        }

        public com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject getRealErrorObject()
        {
            return realErrorObject;
        }

        public com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorType? getType()
        {
            return realErrorObject.getType();
        }

        public bool matchName(string name)
        {
            return realErrorObject.matchName(name);
        }

        public long getId()
        {
            return realErrorObject.getId();
        }

        /// <summary>
        /// The id is not cached, so getId reflects a setId at once.
        /// </summary>
        public void setId(long id)
        {
            realErrorObject.setId(id);
        }

        public bool isApplicationErrorEvent()
        {
            return realErrorObject.isApplicationErrorEvent();
        }

        public void setApplicationErrorEvent(bool systemError)
        {
            realErrorObject.setApplicationErrorEvent(systemError);
        }

        public com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorKey getErrorKey()
        {
            // The first non-null key is stored; later calls skip the wrapped object.
            if (errorKey == null)
            {
                errorKey = realErrorObject.getErrorKey();
            }

            return errorKey;
        }

        public string getUniqueKeyString()
        {
            if (uniqueKey == null)
            {
                uniqueKey = realErrorObject.getUniqueKeyString();
            }

            return uniqueKey;
        }

        public string getEventSummary()
        {
            if (summary == null)
            {
                summary = realErrorObject.getEventSummary();
            }

            return summary;
        }

        public string getEventDetail()
        {
            // The cached detail lives in the field named purpose.
            if (purpose == null)
            {
                purpose = realErrorObject.getEventDetail();
            }

            return purpose;
        }

        /// <summary>
        /// The transaction-error flag, error code, count and name or summary getters read through
        /// on each call, with no caching.
        /// </summary>
        public void setIsTransactionError(bool value)
        {
            realErrorObject.setIsTransactionError(value);
        }

        public bool isTransactionError()
        {
            return realErrorObject.isTransactionError();
        }

        public string getKeyForEventDetail()
        {
            return realErrorObject.getKeyForEventDetail();
        }

        public string getDisplayName()
        {
            return realErrorObject.getDisplayName();
        }

        public string getSummary()
        {
            return realErrorObject.getSummary();
        }

        public string getSummaryForADD()
        {
            return realErrorObject.getSummaryForADD();
        }

        public int getErrorCode()
        {
            return realErrorObject.getErrorCode();
        }

        public void setErrorCode(int errorCode)
        {
            realErrorObject.setErrorCode(errorCode);
        }

        public int getCount()
        {
            return realErrorObject.getCount();
        }

        /// <summary>
        /// Hash and equality delegate to the wrapped object. A proxy therefore hashes like its
        /// target, and Equals compares the target against obj, or against obj's target when obj
        /// is a proxy too.
        /// </summary>
        public override int GetHashCode()
        {
            return realErrorObject.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ProxyErrorObject other = obj as ProxyErrorObject;
            // For a non-proxy obj, as yields null, so obj itself, even a null, is passed unchanged
            // to the wrapped Equals.
            return realErrorObject.Equals(other != null ? other.realErrorObject : obj);
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("ProxyErrorObject{realErrorObject=");
            // The wrapped type is written through ho.cr. The errorKey part reads
            // getUniqueKeyString from the wrapped object directly, not the cached field.
            builder.Append(com.alvirel.ee.util.reflect.ho.cr(realErrorObject.GetType()));
            builder.Append(", id=").Append(getId());
            builder.Append(", errorKey=").Append(realErrorObject.getUniqueKeyString());
            builder.Append(", appErrorEvent=").Append(isApplicationErrorEvent());
            builder.Append('}');
            return builder.ToString();
        }
    }
}

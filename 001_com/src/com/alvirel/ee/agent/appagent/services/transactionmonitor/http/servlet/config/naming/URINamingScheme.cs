/*
 * Derives a transaction name from a request URI. URIs with static-asset extensions, the listed
 * internal path prefixes and URIs carrying a session id are filtered out first. Outside .NET, a
 * URI that matches a configured error page is reported to the error monitor instead of being
 * named. What remains is either the full URI, or its first or last N segments when the uri-length
 * and segment-length properties ask for that; it goes to URIPrefixNamingScheme, which may append a
 * suffix or defer naming until request parameters can be read. A null name means the request is
 * not a transaction, or that naming is deferred.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using static com.alvirel.ee.util.stringop.StringOperations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
    public class URINamingScheme : AServletNamingScheme
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.URINamingScheme");
        private static readonly String[] EMPTY_STRING_ARRAY = new String[0];
        /// <summary>
        /// These start empty and are replaced by the static constructor; filterContent scans them
        /// on every call.
        /// </summary>
        private static string[] IGNORED_FILE_EXTENSIONS = EMPTY_STRING_ARRAY;
        private static string[] IGNORED_URIS = EMPTY_STRING_ARRAY;
        private static IgnoreContainedString[] IGNORED_URIS_CONTAINING_STRINGS = new IgnoreContainedString[] { };
        /// <summary>
        /// Null when no transaction monitor was given, which makes checkIfUriMatchErrorPage always
        /// return false.
        /// </summary>
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMonitor errorMonitor;
        private readonly URIPrefixNamingScheme uriPrefixNamingScheme;
        private readonly AgentProperties agentProperties;

        /// <summary>
        /// Property keys: uri-length holds a segment scheme name such as first-n-segments, and
        /// segment-length holds the count N.
        /// </summary>
        public const string URI_LENGTH = "uri-length";
        public const string SEGMENT_LENGTH = "segment-length";

        /// <summary>
        /// Each filter list is built through a hash set, so duplicates collapse, and is then copied
        /// to an array. The array order follows the set's iteration, which does not matter because
        /// any single match filters the URI.
        /// </summary>
        static URINamingScheme()
        {
            ADHashSet<string> ignoredFileExtns = new ADHashSet<string>();
            ignoredFileExtns.add(".gif");
            ignoredFileExtns.add(".js");
            ignoredFileExtns.add(".ico");
            ignoredFileExtns.add(".css");
            ignoredFileExtns.add(".jpg");
            ignoredFileExtns.add(".png");
            ignoredFileExtns.add(".jpeg");
            ignoredFileExtns.add(".svg");
            ignoredFileExtns.add(".eot");
            ignoredFileExtns.add(".ttf");
            ignoredFileExtns.add(".woff");
            ignoredFileExtns.add(".woff2");
            IGNORED_FILE_EXTENSIONS = CollectionHelper.collectionToArray(ignoredFileExtns, new string[ignoredFileExtns.Count]);

            ADHashSet<string> ignoredURIs = new ADHashSet<string>();
            ignoredURIs.add("/bea_wls_deployment_internal/");
            ignoredURIs.add("/bea_wls_cluster_internal/");
            IGNORED_URIS = CollectionHelper.collectionToArray(ignoredURIs, new string[ignoredURIs.Count]);

            ADHashSet<IgnoreContainedString> tempSet = new ADHashSet<IgnoreContainedString>();
            // The first argument is the minimum URI length for this rule; a shorter URI is never
            // filtered by it, even if it contains the string.
            tempSet.add(new IgnoreContainedString(43, ";jsessionid="));
            IGNORED_URIS_CONTAINING_STRINGS = CollectionHelper.collectionToArray(tempSet, new IgnoreContainedString[tempSet.Count]);
        }

        /// <summary>
        /// Uses the process-wide transaction monitor, and the chained constructor adds the global
        /// AgentProperties.
        /// </summary>
        public URINamingScheme() : this((ITransactionMonitor)TransactionMonitoringService.getTransactionMonitor()) { }

        public URINamingScheme(ITransactionMonitor txMonitor) : this(txMonitor, AgentProperties.getInstance()) { }

        public URINamingScheme(ITransactionMonitor txMonitor, AgentProperties agentProperties)
        {
            errorMonitor = txMonitor == null ? null : txMonitor.getErrorMonitor();
            this.agentProperties = agentProperties;
            // The prefix scheme receives the same monitor, possibly null; when it needs one and
            // has none, it fetches the global monitor lazily.
            uriPrefixNamingScheme = new URIPrefixNamingScheme(txMonitor, agentProperties);
        }

        public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            // The cast throws for any payload that is not a servlet request.
            ServletRequest servletRequest = (ServletRequest)matchPointPayload;
            return getName(servletRequest, servletRequest.getUri(), properties);
        }

        /// <summary>
        /// Filtering and error-page matches return null before any naming happens. When naming
        /// properties are missing, the full URI becomes the prefix. Otherwise the URI is cut to
        /// segments, and the segment becomes the prefix, with alwaysUsePrefix false so that a
        /// segment-number suffix can replace it.
        /// </summary>
        private string getName(ServletRequest servletRequest, string uri, ADMap<string, string> properties)
        {
            if (isEmpty(uri))
            {
                return null;
            }
            // Static content and ignored paths yield null, so they never become transactions.
            if (filterContent(uri))
            {
                return null;
            }

            // does this uri match any of the error pages errorpages configured, if yes report it as an error and return null indicating that this is not a transaction.
            if (!agentProperties.isDotNet() && checkIfUriMatchErrorPage(uri))
            {
                return null;
            }

            // With no properties, or no uri-length or segment-length value, the whole URI is the
            // prefix and alwaysUsePrefix is true, so any suffix is appended to it rather than
            // replacing it.
            if (properties == null || properties.isEmpty())
            {
                return uriPrefixNamingScheme.getSuffix(servletRequest, uri, true, properties, null);
            }

            string uriLengthScheme = properties.get(URI_LENGTH);
            if (isEmpty(uriLengthScheme))
            {
                return uriPrefixNamingScheme.getSuffix(servletRequest, uri, true, properties, null);
            }

            string uriSegmentLength = properties.get(SEGMENT_LENGTH);
            if (isEmpty(uriSegmentLength))
            {
                return uriPrefixNamingScheme.getSuffix(servletRequest, uri, true, properties, null);
            }

            try
            {
                // A non-numeric value throws here and is caught below, so the method then returns
                // the full URI unchanged.
                int length = Convert.ToInt32(uriSegmentLength);
                // A count of zero keeps the whole URI and skips suffix handling entirely; for
                // example, segment-length "0" on /a/b/c returns /a/b/c.
                if (length == 0)
                {
                    return uri;
                }
                ADBoolean shouldDeferIdentification = new ADBoolean(false);
                String uriSegment = null;
                // Only the first-n-segments and last-n-segments names cut the URI. Any other
                // uri-length value, such as full or segment-numbers, leaves uriSegment null.
                if (uriLengthScheme.Equals(URISegmentSchemeHelper.getName(URISegmentScheme.FIRST_N_SEGMENTS)))
                {
                    uriSegment = StringOperations.getFirstNSegmentName(uri, length);
                }
                else if (uriLengthScheme.Equals(URISegmentSchemeHelper.getName(URISegmentScheme.LAST_N_SEGMENTS)))
                {
                    uriSegment = StringOperations.getLastNSegmentName(uri, length);
                }

                // getSuffix sets shouldDeferIdentification when parameter reading has been
                // postponed; in that case a null suffix must not be replaced by the bare segment.
                string suffix = uriPrefixNamingScheme.getSuffix(servletRequest, uriSegment, false, properties, shouldDeferIdentification);
                if (suffix != null)
                {
                    return suffix;
                }
                // A null suffix without deferral falls back to the segment alone.
                if (!shouldDeferIdentification.get())
                {
                    return uriSegment;
                }
                else
                {
                    // reading parameters for naming scheme is deferred. Uri naming scheme returned nothing.
                    return null;
                }
            }
            catch (Exception e)
            {
                // Any failure during segment handling is logged, and the full URI is then used as
                // the name.
                logger.Warn(e, $"Exception while matching segment in URI Naming scheme for uri >{uri}<, properties >{properties}<");
            }

            return uri;
        }
        /// <summary>
        /// Looks up the error pages for the current business transaction. It reports the first
        /// configured page that matches the URI and yields an error object, and returns true. A
        /// page that matches but produces no error object is skipped, and the scan continues.
        /// </summary>
        public virtual bool checkIfUriMatchErrorPage(string uri)
        {

            if (errorMonitor != null)
            {
                long btID = getBTIdHere();
                ErrorPageConfig[] errorPages = getErrorPageConfigs(btID);

                if (errorPages != null && errorPages.Length > 0)
                {
                    foreach (ErrorPageConfig errorPage in errorPages)
                    {
                        // is uri contained in the error page uri list 
                        if (errorPage != null && errorPage.isMatch(uri))
                        {
                            IErrorObject errorObj = ErrorObjectFactory.getErrorObject(errorPage, uri, -1L); // we won't have the context here so report it without entity info
                            if (errorObj != null)
                            {
                                errorMonitor.reportError(errorObj);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Prefers pages configured for this business transaction id. When that id has no entry, it
        /// falls back to the monitor's global error pages.
        /// </summary>
        private ErrorPageConfig[] getErrorPageConfigs(long btId)
        {
            ADMap<long?, ErrorPageConfig[]> entityErrorPageConfigs = errorMonitor.getEntityErrorPageConfigs().get();
            if (entityErrorPageConfigs != null && entityErrorPageConfigs.containsKey(btId))
            {
                return entityErrorPageConfigs.get(btId);
            }

            return errorMonitor.getErrorPages();
        }

        private long getBTIdHere()
        {
            // Reads the current transaction from the global monitor, not from the one passed to
            // the constructor.
            ITransactionMonitor txMonitor = (ITransactionMonitor)TransactionMonitoringService.getTransactionMonitor();
            ICurrentTransactionContext ctc = txMonitor.getCurrentTransaction();
            return getBusinessTransactionId(ctc);
        }

        /// <summary>
        /// Returns -1 when there is no context. If the context's own transaction is missing or
        /// gives -1, the id of the original context's transaction is used when an original context
        /// exists.
        /// </summary>
        private static long getBusinessTransactionId(ICurrentTransactionContext ctc)
        {
            long btId = -1;
            if (ctc == null)
            {
                return btId;
            }
            if (ctc.getTransaction() != null)
            {
                btId = ctc.getTransaction().getId();
            }
            if (btId == -1)
            {
                if (ctc.getOriginalCTC() != null)
                {
                    btId = ctc.getOriginalCTC().getTransaction().getId();
                }
            }
            return btId;
        }
        /// <summary>
        /// Runs three checks in order and returns true on the first hit: ignored extensions at the
        /// end, ignored prefixes at the start, then contained strings with their minimum lengths.
        /// The .NET flag is passed through to the matching helpers.
        /// </summary>
        public virtual bool filterContent(string uri)
        {
            for (int i = 0, j = IGNORED_FILE_EXTENSIONS.Length; i < j; i++)
            {
                string suffix = IGNORED_FILE_EXTENSIONS[i];
                if (StringRegexOperations.EndsWith(uri, suffix, agentProperties.isDotNet()))
                {
                    return true;
                }
            }

            for (int i = 0, j = IGNORED_URIS.Length; i < j; i++)
            {
                string ignoredUri = IGNORED_URIS[i];
                if (StringRegexOperations.StartsWith(uri, ignoredUri, agentProperties.isDotNet()))
                {
                    return true;
                }
            }

            foreach (IgnoreContainedString ignoreContainedString in IGNORED_URIS_CONTAINING_STRINGS)
            {
                // For example, with a minimum length of 43, a 30-character URI containing
                // ;jsessionid= is kept, while a 50-character one is filtered.
                if (uri.Length >= ignoreContainedString.minLength && uri.IndexOf(ignoreContainedString.stringContainedInURI) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A filter rule: a URI is ignored only when it is at least minLength characters long and
        /// contains stringContainedInURI.
        /// </summary>
        internal class IgnoreContainedString
        {
            internal int minLength;
            internal string stringContainedInURI;

            internal IgnoreContainedString(int minLength, string stringContainedInURI)
            {
                this.minLength = minLength;
                this.stringContainedInURI = stringContainedInURI;
            }
        }
    }
}

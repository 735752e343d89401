/*
 * Identifies Azure storage backends by reading a host, a local path and a name off the invoked
 * storage object through reflection, and reports them as a FILE_SERVER exit point. The constructor
 * reads the host and derives the category from it to fix the exit point name, so a host and
 * category found there are cached on the instance from the start. Host, container, name and
 * category are each kept in a field once a non-null value is stored, so later calls return those
 * values even when given another object. identifyBackendHost passes the host as the backend
 * identifier. The identifying properties hold Name, Host, Category and, when addContainer is on,
 * Container.
 */
using System;
using System.Text.RegularExpressions;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;
using AgentBackendIdentityOption = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper.AgentBackendIdentityOption;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal class AzureBlobResolver : AFastBackendResolver
    {
        /// <summary>
        /// Captures the second dot-separated label of the host: for host "acct.blob.example" group
        /// 1 is "blob", which GetCategory turns into "Blob".
        /// </summary>
        private static readonly Regex CompiledRegex = new Regex(@"[^\.]+\.([^\.]*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureBlobResolver");
        public bool IsExecutorClass;
        private string _host;
        private string _category;
        private string _container;
        private string _name;
        /// <summary>
        /// Shared by all instances, so the first failure is logged at Trace and later ones at
        /// Debug; _reportedGetPropsError does the same for property read failures.
        /// </summary>
        private static bool _reportedNonMatchingRegEx = false;
        private static bool _reportedGetPropsError = false;
        private readonly string[] _pathHost = { "StorageUri", "PrimaryUri", "Host" };
        private readonly string[] _pathContainer = { "StorageUri", "PrimaryUri", "LocalPath" };
        private readonly string[] _pathName = { "Name" };
        private readonly string _exitPointName;
        /// <summary>
        /// Static, so turning it on adds a Container entry to the identifying properties of every
        /// instance.
        /// </summary>
        public static bool addContainer = false;

        public AzureBlobResolver(Object invokedObject)
        {
            // Runs GetCategory here, so the host lookup and the category are done at construction.
            // With no category found the name is just "Azure"; with host "acct.blob.example" it is
            // "AzureBlob".
            _exitPointName = string.Format("Azure{0}", GetCategory(invokedObject));
        }

        public string GetCategory(Object invokedObject)
        {
            // Skipped once a category is cached or when no host is available, so a null return
            // means the host is missing or did not yield a usable label.
            if (_category == null && GetHost(invokedObject) != null)
            {
                Match res = CompiledRegex.Match(GetHost(invokedObject));
                // A failed match leaves group 1 empty, and a one-character label such as the "b"
                // in "a.b.c" is also rejected. Both go to the log branch and leave _category null,
                // so a later call tries again.
                if (res.Groups.Count > 1 && !string.IsNullOrEmpty(res.Groups[1].Value) && res.Groups[1].Value.Length > 1)
                {
                    string x = res.Groups[1].Value;
                    // Upper-cases only the first character and keeps the rest as is, so "blob"
                    // becomes "Blob".
                    _category = x[0].ToString().ToUpper() + x.Substring(1);
                }
                else
                {
                    Log.Log(_reportedNonMatchingRegEx ? LogLevel.Debug : LogLevel.Trace,
                        $"Could not retrieve Category from Hostname: {GetHost(invokedObject)}");
                    _reportedNonMatchingRegEx = true;
                }
            }
            return _category;
        }

        public string GetHost(Object invokedObject)
        {
            // With a null object only the cached host can be returned. A null read is not stored,
            // so the next call with an object reads again.
            if (invokedObject == null) return _host;
            return _host ?? (_host = ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, _pathHost) as string);
        }

        public string GetContainer(Object invokedObject)
        {
            // Cached like the host, but an empty result is also kept, because only null triggers
            // another read.
            if (_container != null || invokedObject == null) return _container;
            _container = ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, _pathContainer) as string;
            if (string.IsNullOrEmpty(_container)) return _container;
            // The blob name is cut off the end of the local path, then trailing slashes are
            // trimmed: path "/photos/cat.jpg" with name "cat.jpg" gives "/photos/" and then
            // "/photos". The leading slash stays.
            var name = GetName(invokedObject);
            if (!string.IsNullOrEmpty(name) && _container.EndsWith(name))
            {
                _container = _container.Substring(0, _container.Length - name.Length);
            }
            _container = _container.TrimEnd('/');
            return _container;
        }

        public string GetName(Object invokedObject)
        {
            // When IsExecutorClass is set no reflection read happens, and only a previously stored
            // name, possibly null, is returned.
            if (invokedObject == null || IsExecutorClass) return _name;
            return _name ?? (_name = ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, _pathName) as string);
        }

        public String GetDetails(Object invokedObject)
        {
            return GetHost(invokedObject) + " : " + GetContainer(invokedObject);
        }

        public override void identifyBackendHost(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            // The host, cached after its first read, is the only identifier passed to
            // findBackendInfo; the container and name are not part of it.
            findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, GetHost(invokedObject));
        }

        protected internal virtual string getExitPointName()
        {
            return _exitPointName;
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, Object invokedObject)
        {
            return null;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.FILE_SERVER;
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, CurrentExitCall exitCall)
        {
            // Returns null for a null object. Otherwise a map is returned even if a read below
            // throws, and entries set before the exception stay in it.
            if (invokedObject == null) return null;
            ADHashMap<string, string> identifyingProperties = new ADHashMap<string, string>();
            try
            {
                identifyingProperties["Name"] = GetName(invokedObject);
                identifyingProperties["Host"] = GetHost(invokedObject);
                if (addContainer) identifyingProperties["Container"] = GetContainer(invokedObject);
                identifyingProperties["Category"] = GetCategory(invokedObject);
            }
            catch (Exception ex)
            {
                Log.Log(_reportedGetPropsError ? LogLevel.Debug : LogLevel.Trace, ex, "cannot get property info from Azure Storage Element");
                _reportedGetPropsError = true;
            }
            return identifyingProperties;
        }

        protected internal override string generateDisplayName(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            // Yields, for example, "Azure Blob :acct.blob.example" from the Category and Host
            // entries; a null entry becomes empty text.
            return $"Azure {identifyingProperties.get("Category")} :{identifyingProperties.get("Host")}";
        }

        public override string getRuntimeValue(AgentBackendIdentityOption bio, CurrentExitCall exitCall, Object invokedObject)
        {
            return null;
        }
    }
}

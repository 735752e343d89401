/*
 * Reads the database name from a Mongo database namespace object through a static reflected
 * "DatabaseName" getter and caches it per instance once it is non-null. A null namespace gives
 * null.
 */
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class MongoDatabaseNamespaceReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MongoDatabaseNamespaceReflector");
        /// <summary>
        /// Static and shared by both messages, so only the first null anywhere is logged at Error
        /// and later ones at Trace.
        /// </summary>
        private static bool _warnedObjectIsNull;

        private readonly object _databaseNamespace;
        private string _databaseName;

        public MongoDatabaseNamespaceReflector(object mongoDatabaseNamespcae)
        {
            if (mongoDatabaseNamespcae == null)
            {
                Log.Log(_warnedObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Mongo DatabaseNamespace object is null");
                _warnedObjectIsNull = true;
                return;
            }
            _databaseNamespace = mongoDatabaseNamespcae;
        }

        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _databaseNameGetter;
        public string DatabaseName
        {
            get
            {
                // A null name is not cached and is fetched again on the next read.
                if (_databaseName == null)
                {
                    if (_databaseNamespace == null)
                    {
                        Log.Log(_warnedObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get database name, as DatabaseNamespace object is null");
                        _warnedObjectIsNull = true;
                        return null;
                    }

                    DynamicMethodUtils.InitOnceGetterDelegate(ref _databaseNameGetter, _databaseNamespace, "DatabaseName");
                    _databaseName = _databaseNameGetter.Call(_databaseNamespace);
                }

                return _databaseName;
            }
        }
    }
}

/*
 * Reads the database name and the collection name from a Mongo collection namespace object through
 * reflected getters held in static fields. Each name is cached per instance once it is non-null. A
 * null namespace makes both properties return null. That problem is logged at Error the first time
 * and at Trace after that, through one static flag shared by all messages and every instance.
 */
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class MongoCollectionNamespaceReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MongoCollectionNamespaceReflector");
        private static bool _warnedObjectIsNull;

        /// <summary>
        /// Null when the constructor received null; both properties check for this.
        /// </summary>
        private readonly object _collectionNamespace;
        private string _databaseName;
        private string _collectionName;

        public MongoCollectionNamespaceReflector(object mongoCollectionNamespace)
        {
            if (mongoCollectionNamespace == null)
            {
                Log.Log(_warnedObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Mongo CollectionNamespace object is null");
                _warnedObjectIsNull = true;
                return;
            }
            _collectionNamespace = mongoCollectionNamespace;
        }

        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _databaseNameGetter;
        public string DatabaseName
        {
            get
            {
                // Only non-null names are cached, so a null result is fetched again on the next
                // read.
                if (_databaseName == null)
                {
                    if (_collectionNamespace == null)
                    {
                        Log.Log(_warnedObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get database name, as CollectionNamespace object is null");
                        _warnedObjectIsNull = true;
                        return null;
                    }

                    // Two steps: DatabaseNamespace first, then its DatabaseName.
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _databaseNameGetter, _collectionNamespace, new[] { "DatabaseNamespace", "DatabaseName" });
                    _databaseName = _databaseNameGetter.Call(_collectionNamespace);
                }

                return _databaseName;
            }
        }

        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _collectionNameGetter;
        public string CollectionName
        {
            get
            {
                if (_collectionName == null)
                {
                    if (_collectionNamespace == null)
                    {
                        Log.Log(_warnedObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get collection name, as CollectionNamespace object is null");
                        _warnedObjectIsNull = true;
                        return null;
                    }

                    DynamicMethodUtils.InitOnceGetterDelegate(ref _collectionNameGetter, _collectionNamespace, "CollectionName");
                    // Read directly from the namespace's CollectionName property.
                    _collectionName = _collectionNameGetter.Call(_collectionNamespace);
                }

                return _collectionName;
            }
        }
    }
}

/*
 * Reads the collection name, the database name and a server address object from a MongoDB
 * collection object, for a driver layout where all three are reached from the collection object
 * itself rather than a separate database object. It passes false for drill to the base. Getter
 * delegates sit in static fields shared by all instances, and the server list is cached per
 * instance. One static flag makes the first null collection object, met in the constructor, in
 * Servers or in GetDatabaseName, log at Warn and later ones at Debug.
 */
using System.Collections;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class Mongo20CollectionReflector : MongoCollectionReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.Mongo20CollectionReflector");
        private static bool _warnedCollectionObjectIsNull;

        public Mongo20CollectionReflector(object mongoCollection) : base(mongoCollection, false)
        {
            if (CollectionObject == null)
            {
                Log.Log(_warnedCollectionObjectIsNull ? LogLevel.Debug : LogLevel.Warn, "Can't get Collection name, as Collection object is null");
                _warnedCollectionObjectIsNull = true;
                return;
            }
            // The name is reached through the namespace object instead of a direct Name member, so
            // the path is given as an array of names.
            DynamicMethodUtils.InitOnceGetterDelegate(ref _collectionNameGetter, CollectionObject, CollectionNameGetterPropsArr);
            CollectionName = _collectionNameGetter.Call(CollectionObject);
        }

        /// <summary>
        /// Read in order, from the collection object through its namespace to the name.
        /// </summary>
        private static readonly string[] CollectionNameGetterPropsArr = { "CollectionNamespace", "CollectionName" };
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _collectionNameGetter;
        
        protected override object GetAddressObject()
        {
            var servers = Servers;
            // A null or empty list gives null; otherwise the first entry itself is returned as the
            // address object, with no further member read.
            if (servers != null && servers.Count > 0)
            {
                return servers[0];
            }
            return null;
        }
        
        private IList _servers;
        /// <summary>
        /// Four names in order, starting from the collection object and ending at _servers.
        /// </summary>
        private static readonly string[] ServersGetterPropsArr = { "Database", "Client", "Settings", "_servers" };
        private static DynamicMethodUtils.SafeGetterDelegate<IList, object> _serversGetter;
        
        private IList Servers
        {
            get
            {
                // Cached per instance once fetched; a null result is not stored, so the next read
                // calls the getter again.
                if (_servers == null)
                {
                    if (CollectionObject == null)
                    {
                        Log.Log(_warnedCollectionObjectIsNull ? LogLevel.Debug : LogLevel.Warn, "Can't get Servers list, as Collection object is null");
                        _warnedCollectionObjectIsNull = true;
                        return null;
                    }
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _serversGetter, CollectionObject, ServersGetterPropsArr);
                    _servers = _serversGetter.Call(CollectionObject);
                }
                return _servers;
            }
        }

        private static readonly string[] DatabaseNamePropsArr = { "CollectionNamespace", "DatabaseNamespace", "DatabaseName" };
        
        protected override string GetDatabaseName()
        {
            if (CollectionObject == null)
            {
                Log.Log(_warnedCollectionObjectIsNull ? LogLevel.Debug : LogLevel.Warn, "Can't get Database name, as Collection object is null");
                _warnedCollectionObjectIsNull = true;
                return null;
            }
            // Recomputed on every call, not cached per instance.
            DynamicMethodUtils.InitOnceGetterDelegate(ref _databaseNameGetter, CollectionObject, DatabaseNamePropsArr);
            return _databaseNameGetter.Call(CollectionObject);
        }

        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _databaseNameGetter;
    }
}

/*
 * An abstract base that extracts the database, host and port of a Mongo collection object. The
 * constructor either uses the object as given or drills into its "Collection" property. Subclasses
 * supply the address object and the database name through two abstract hooks. Host and Port read
 * "Host" and "Port" from the address object, and Database comes from the subclass. Each value is
 * cached once it is non-null. The static warning flags log the first problem at Error and later
 * ones at Trace.
 */
using System.Collections.Generic;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal abstract class MongoCollectionReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MongoCollectionReflector");
        private static bool _warnedMongoCollectionObjectIsNull;
        private static bool _warnedCollectionObjectIsNull;
        private static bool _warnedAddressObjectIsNull;

        private string _database;
        private string _host;
        private int? _port;
        private readonly object _collectionObject;
        private object _databaseObject;
        private object _addressObject;

        /// <summary>
        /// A plain settable property that this base never fills.
        /// </summary>
        public string CollectionName { get; set; }

        protected object CollectionObject => _collectionObject;

        /// <summary>
        /// The getter delegates are static fields of this non-generic base, so every subclass and
        /// every instance shares each one.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _mongoCollectionGetter;
        protected MongoCollectionReflector(object mongoCollection, bool drill)
        {
            if (mongoCollection == null)
            {
                Log.Log(_warnedMongoCollectionObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get Collection object as invoked object is null");
                _warnedMongoCollectionObjectIsNull = true;
                return;
            }
            // With drill set, the collection is read from the "Collection" property; a null result
            // leaves _collectionObject null, and DatabaseObject then logs and returns null.
            if (drill)
            {
                DynamicMethodUtils.InitOnceGetterDelegate(ref _mongoCollectionGetter, mongoCollection, "Collection");
                _collectionObject = _mongoCollectionGetter.Call(mongoCollection);
            }
            else
            {
                _collectionObject = mongoCollection;
            }
        }

        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _databaseObjectGetter;
        /// <summary>
        /// For subclasses: the "Database" property of the collection, cached once it is non-null.
        /// </summary>
        protected object DatabaseObject
        {
            get
            {
                if (_databaseObject == null)
                {
                    if (_collectionObject == null)
                    {
                        Log.Log(_warnedCollectionObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get Database, as Collection object is null");
                        _warnedCollectionObjectIsNull = true;
                        return null;
                    }
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _databaseObjectGetter, _collectionObject, "Database");
                    _databaseObject = _databaseObjectGetter.Call(_collectionObject);
                }
                return _databaseObject;
            }
        }

        /// <summary>
        /// Subclass hook, called lazily by AddressObject.
        /// </summary>
        protected abstract object GetAddressObject();

        /// <summary>
        /// GetAddressObject is called again on each access until it returns non-null.
        /// </summary>
        private object AddressObject => _addressObject ?? (_addressObject = GetAddressObject());

        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _hostGetter;
        public string Host
        {
            get
            {
                if (_host == null)
                {
                    // A null address object gives null, and nothing is cached.
                    if (AddressObject == null)
                    {
                        Log.Log(_warnedAddressObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get Host, as Address object is null");
                        _warnedAddressObjectIsNull = true;
                        return null;
                    }
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _hostGetter, AddressObject, "Host");
                    _host = _hostGetter.Call(AddressObject);
                }
                return _host;
            }
        }

        private static DynamicMethodUtils.SafeGetterDelegate<int, object> _portGetter;
        public int Port
        {
            get
            {
                if (_port == null)
                {
                    if (AddressObject == null)
                    {
                        Log.Log(_warnedAddressObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get Port, as Address object is null");
                        _warnedAddressObjectIsNull = true;
                        // A missing address object gives 0, and 0 is not cached, so the next read
                        // tries again.
                        return 0;
                    }
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _portGetter, AddressObject, "Port");
                    var port = _portGetter.Call(AddressObject);
                    // Stored in the nullable field so that later reads skip reflection, even when
                    // the port is 0.
                    _port = port;
                }
                return _port.GetValueOrDefault();
            }
        }

        protected abstract string GetDatabaseName();

        /// <summary>
        /// GetDatabaseName is called again while it keeps returning null, and its first non-null
        /// result is cached.
        /// </summary>
        public string Database => _database ?? (_database = GetDatabaseName());
    }
}

/*
 * Reads the collection name, the database name and a server address object from a MongoDB
 * collection object, for a driver layout where the address is reached through the database
 * object's server instances. The base class supplies CollectionObject and DatabaseObject. The
 * constructor fills CollectionName, and the two overrides supply the address object and the
 * database name. Getter delegates sit in static fields shared by every instance, while the server
 * instance array is cached per instance. Null inputs log at Warn the first time and at Debug after
 * that, through static flags.
 */
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class Mongo10CollectionReflector : MongoCollectionReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.Mongo10CollectionReflector");
        /// <summary>
        /// Static, so only the first null collection object across all instances logs at Warn;
        /// later ones drop to Debug.
        /// </summary>
        private static bool _warnedCollectionObjectIsNull;
        /// <summary>
        /// Shared by LegacyServerInstances and GetDatabaseName, so whichever of them first meets a
        /// null database object is the one that warns.
        /// </summary>
        private static bool _warnedDatabaseObjectIsNull;

        public Mongo10CollectionReflector(object mongoCollection, bool drill) : base(mongoCollection, drill)
        {
            if (CollectionObject == null)
            {
                Log.Log(_warnedCollectionObjectIsNull ? LogLevel.Debug : LogLevel.Warn, "Can't get Collection name, as Collection object is null");
                _warnedCollectionObjectIsNull = true;
                return;
            }
            // The delegate field is static and passed by ref, so every instance shares what is
            // stored in it.
            DynamicMethodUtils.InitOnceGetterDelegate(ref _collectionNameGetter, CollectionObject, "Name");
            // Left unset when the collection object is null, because the constructor returns early
            // above.
            CollectionName = _collectionNameGetter.Call(CollectionObject);
        }

        protected override object GetAddressObject()
        {
            var legacyServerInstances = LegacyServerInstances;
            // A null or empty array gives a null address; otherwise only index 0 is read, so with
            // three instances the other two are ignored.
            if (legacyServerInstances != null && legacyServerInstances.Length > 0)
            {
                var serverInstanceObject = legacyServerInstances[0];
                if (serverInstanceObject != null)
                {
                    // A null first entry falls through to return null rather than calling the
                    // getter.
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _addressFromServerInstanceObjectGetter, serverInstanceObject, "Address");
                    return _addressFromServerInstanceObjectGetter.Call(serverInstanceObject);
                }
            }
            return null;
        }

        /// <summary>
        /// Names handed in order to the getter helper when resolving the server instances from the
        /// database object.
        /// </summary>
        private static readonly string[] LegacyServerInstancesGetterPropsArr = { "Server", "Instances" };

        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _collectionNameGetter;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _addressFromServerInstanceObjectGetter;
        
        private object[] _legacyServerInstances;
        private static DynamicMethodUtils.SafeGetterDelegate<object[], object> _legacyServerInstancesGetter;


        private object[] LegacyServerInstances
        {
            get
            {
                // Cached per instance once fetched; a null result is not stored, so the next read
                // tries the getter again.
                if (_legacyServerInstances == null)
                {
                    if (DatabaseObject == null)
                    {
                        Log.Log(_warnedDatabaseObjectIsNull ? LogLevel.Debug : LogLevel.Warn, "Can't get legacy Server Instances, as Database object is null");
                        _warnedDatabaseObjectIsNull = true;
                        return null;
                    }
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _legacyServerInstancesGetter, DatabaseObject, LegacyServerInstancesGetterPropsArr);
                    _legacyServerInstances = _legacyServerInstancesGetter.Call(DatabaseObject);
                }
                return _legacyServerInstances;
            }
        }

        protected override string GetDatabaseName()
        {
            if (DatabaseObject == null)
            {
                Log.Log(_warnedDatabaseObjectIsNull ? LogLevel.Debug : LogLevel.Warn, "Can't get Database name, as Database object is null");
                _warnedDatabaseObjectIsNull = true;
                return null;
            }
            // Unlike LegacyServerInstances, the name is not cached per instance; each call runs
            // the getter again.
            DynamicMethodUtils.InitOnceGetterDelegate(ref _legacyDatabaseNameGetter, DatabaseObject, "Name");
            return _legacyDatabaseNameGetter.Call(DatabaseObject);
        }
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _legacyDatabaseNameGetter;
    }
}

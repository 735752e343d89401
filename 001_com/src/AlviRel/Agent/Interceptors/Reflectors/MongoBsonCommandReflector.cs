/*
 * Reads the command name and the collection name from a BSON command object. Both come from the
 * command's first element: Command reads its Name, and Collection reads Value then AsString. The
 * getters are found by reflection and stored in static fields, so every instance shares them. Each
 * result is cached per instance once it is non-null. Null or unusable input is logged at Error the
 * first time and at Trace after that.
 */
using System.Collections;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class MongoBsonCommandReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MongobBsonCommandReflector");
        /// <summary>
        /// This flag is static and shared by all three messages and every instance, so only the
        /// first problem anywhere is logged at Error.
        /// </summary>
        private static bool _warnedBsonCommandObjectIsNull;

        /// <summary>
        /// Stays null when the constructor receives null, and both properties then return null.
        /// </summary>
        private readonly object _bsonCommand;
        private string _command;
        private string _collectionName;

        public MongoBsonCommandReflector(object mongobBsonCommand)
        {
            if (mongobBsonCommand == null)
            {
                Log.Log(_warnedBsonCommandObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Mongo BSON Command object is null");
                _warnedBsonCommandObjectIsNull = true;
                return;
            }
            _bsonCommand = mongobBsonCommand;
        }

        /// <summary>
        /// The delegate is static, so it is shared by every instance of this class.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _nameGetter;
        public string Command
        {
            get
            {
                // Only a non-null result is cached; a null result is looked up again on the next
                // read.
                if (_command == null)
                {
                    if (_bsonCommand == null)
                    {
                        Log.Log(_warnedBsonCommandObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get Command, as BSON command object is null");
                        _warnedBsonCommandObjectIsNull = true;
                        return null;
                    }

                    object first = null;
                    IEnumerable enumerable = _bsonCommand as IEnumerable;
                    // A command that is not enumerable is logged and gives null, and nothing is
                    // cached.
                    if (enumerable == null)
                    {
                        Log.Log(_warnedBsonCommandObjectIsNull ? LogLevel.Trace : LogLevel.Error, "BSonCommand is not an enumerable - the hard coded bsonCommandIndex is wrong for this version of MongoDB");
                        _warnedBsonCommandObjectIsNull = true;
                        return null;
                    }
                    var enumerator = enumerable.GetEnumerator();
                    // Only the first element is read; an empty command leaves first null, so
                    // Command returns null.
                    if (enumerator.MoveNext())
                    {
                        first = enumerator.Current;
                    }
                    if (first != null)
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate(ref _nameGetter, first, "Name");
                        // For a command whose first element is find: "users", this gives "find".
                        _command = _nameGetter.Call(first);
                    }
                }

                return _command;
            }
        }

        /// <summary>
        /// Reads the path Value, then AsString, on the first element.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _valueAsString;
        public string Collection
        {
            get
            {
                if (_collectionName == null)
                {
                    if (_bsonCommand == null)
                    {
                        Log.Log(_warnedBsonCommandObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get CollectionName, as BSON command object is null");
                        _warnedBsonCommandObjectIsNull = true;
                        return null;
                    }

                    object first = null;
                    var enumerator = ((IEnumerable)_bsonCommand).GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        first = enumerator.Current;
                    }

                    if (first != null)
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate(ref _valueAsString, first, new[] { "Value", "AsString" });
                        // For the same find: "users" command, this gives "users".
                        _collectionName = _valueAsString.Call(first);
                    }
                }

                return _collectionName;
            }
        }

    }
}

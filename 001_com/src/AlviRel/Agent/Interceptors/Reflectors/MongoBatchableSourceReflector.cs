/*
 * Wraps a MongoDB batchable source object and exposes its Batch member, fetched through a getter
 * delegate held in a static field and then cached per instance. A null source is logged and leaves
 * the wrapper empty, so Batch returns null on every read.
 */
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class MongoBatchableSourceReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MongobBatchReflector");

        /// <summary>
        /// One static flag covers both the constructor and Batch, so after a Warn from the
        /// constructor, Batch's message is logged at Debug.
        /// </summary>
        private static bool _warnedBsonCommandObjectIsNull;
        private readonly object _batchableSource;
        private object _batch;

        public MongoBatchableSourceReflector(object mongoBatchableSource)
        {
            if (mongoBatchableSource == null)
            {
                Log.Log(_warnedBsonCommandObjectIsNull ? LogLevel.Debug : LogLevel.Warn, "Mongo Batch object is null");
                _warnedBsonCommandObjectIsNull = true;
                // Returning here leaves _batchableSource null, which Batch checks on each read.
                return;
            }
            _batchableSource = mongoBatchableSource;
        }

        public object Batch
        {
            get
            {
                // A null result is not cached, so each read calls the getter again until it
                // returns a non-null value.
                if (_batch == null)
                {
                    if (_batchableSource == null)
                    {
                        Log.Log(_warnedBsonCommandObjectIsNull ? LogLevel.Debug : LogLevel.Warn, "Can't get Command, as BSON command object is null");
                        _warnedBsonCommandObjectIsNull = true;
                        return null;
                    }

                    DynamicMethodUtils.InitOnceGetterDelegate(ref _batchGetter, _batchableSource, "Batch");
                    _batch = _batchGetter.Call(_batchableSource);
                }
                return _batch;
            }
        }
        /// <summary>
        /// Static, so every instance shares it.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _batchGetter;
    }
}

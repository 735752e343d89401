/*
 * Wraps parameterless constructors, instance methods and static methods, with or without a return
 * value, in delegates built by MethodDelegateFactory, so that failures become log entries and
 * default results rather than exceptions. Each InitOnce overload fills a caller's field with a
 * wrapper through the matching nested Create, the first time the field is seen null. Create logs
 * and swallows any exception from the factory and still returns a wrapper, holding a null delegate
 * in that case. Each wrapper's Call returns default on a null delegate. After the first failure
 * other than ObjectDisposedException, it stops invoking the delegate at all.
 */
using System;
using System.Diagnostics;
using System.Threading;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Injection
{
    public static class ZeroParameterMethods
    {
        #region Static Values

        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Injection.ZeroParameterMethods");

        #endregion

        #region Initialize Members

        /// <summary>
        /// Create always returns a non-null wrapper, so the field is filled on the first call even
        /// when building the delegate failed. Later calls with the same field never retry, and that
        /// wrapper's Call just returns default. If two threads race, Create may run on both, but
        /// only one wrapper is stored and the other is dropped.
        /// </summary>
        public static void InitOnce<TRet>(ref SafeZeroParameterInstanceConstructorDelegate<TRet> safeDelegate,
            Type actualReturnType, Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeZeroParameterInstanceConstructorDelegate<TRet>.Create(actualReturnType, paramTypes));
        }

        /// <summary>
        /// Same once-only pattern for an instance method returning TRet; runtimeType and methodName
        /// choose the method, and paramTypes is passed unchanged to the factory.
        /// </summary>
        public static void InitOnce<TRet, TOwner>(
            ref SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> safeDelegate, Type runtimeType, string methodName,
            Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// Same once-only pattern for a static method with a result; a failed build still leaves a
        /// non-null wrapper in the field.
        /// </summary>
        public static void InitOnce<TRet>(ref SafeZeroParameterStaticMethodDelegate<TRet> safeDelegate, Type runtimeType,
            string methodName, Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeZeroParameterStaticMethodDelegate<TRet>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// Instance method with no result; after the first call the field holds a wrapper whether
        /// or not the factory succeeded.
        /// </summary>
        public static void InitOnce<TOwner>(
            ref SafeZeroParameterVoidInstanceMethodDelegate<TOwner> safeDelegate, Type runtimeType, string methodName,
            Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeZeroParameterVoidInstanceMethodDelegate<TOwner>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// Non-generic overload for a static void method; the field is filled once, as in the other
        /// overloads.
        /// </summary>
        public static void InitOnce(
            ref SafeZeroParameterVoidStaticMethodDelegate safeDelegate, Type runtimeType, string methodName,
            Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeZeroParameterVoidStaticMethodDelegate.Create(runtimeType, methodName, paramTypes));
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Delegate shapes the factory must produce. TRet is covariant and TOwner contravariant, so
        /// a ZeroParameterInstanceMethodDelegate&lt;string, object&gt; can be assigned where a
        /// ZeroParameterInstanceMethodDelegate&lt;object, string&gt; is expected.
        /// </summary>
        public delegate TRet ZeroParameterInstanceConstructorDelegate<out TRet>();

        public delegate TRet ZeroParameterStaticMethodDelegate<out TRet>();

        public delegate void ZeroParameterVoidStaticMethodDelegate();

        /// <summary>
        /// Instance forms take the target object as their only argument; the wrapped method itself
        /// takes none.
        /// </summary>
        public delegate TRet ZeroParameterInstanceMethodDelegate<out TRet, in TOwner>(TOwner owner);

        public delegate void ZeroParameterVoidInstanceMethodDelegate<in TOwner>(TOwner owner);

        #endregion

        #region Safe Method Delegates

        public sealed class SafeZeroParameterInstanceConstructorDelegate<TRet>
        {
            #region Private Members

            /// <summary>
            /// Latched to true by the first failed call other than ObjectDisposedException. Once
            /// set, Call returns default without invoking the delegate again, and nothing resets
            /// it.
            /// </summary>
            private bool _callFailed = false;

            private readonly ZeroParameterInstanceConstructorDelegate<TRet> _delegate;

            #endregion

            #region Static Members

            /// <summary>
            /// Passes Type.EmptyTypes as the last argument, where the instance-method forms pass
            /// typeof(TOwner), matching this delegate's empty parameter list. Any exception from
            /// the factory or the cast is logged and leaves del null, so the returned wrapper is
            /// inert.
            /// </summary>
            internal static SafeZeroParameterInstanceConstructorDelegate<TRet> Create(Type actualReturnType,
                Type[] paramTypes)
            {
                ZeroParameterInstanceConstructorDelegate<TRet> del = null;

                try
                {
                    del = (ZeroParameterInstanceConstructorDelegate<TRet>)MethodDelegateFactory.CreateInstanceConstructorDelegate<TRet>(
                        typeof(ZeroParameterInstanceConstructorDelegate<TRet>),
                        actualReturnType,
                        paramTypes,
                        Type.EmptyTypes
                    );
                }
                catch (Exception ex)
                {
                    Log.Warn(ex,
                        $"An Exception occurred while creating ZeroParamInstanceConstructorDelegate for {actualReturnType}");
                }

                return new SafeZeroParameterInstanceConstructorDelegate<TRet>(del);
            }

            #endregion

            #region Constructor

            public SafeZeroParameterInstanceConstructorDelegate(
                ZeroParameterInstanceConstructorDelegate<TRet> @delegate)
            {
                _delegate = @delegate;
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Checks run in order: a null delegate from a failed Create, then the failure latch,
            /// then the real call. Example: if the first call throws InvalidOperationException, it
            /// is logged and _callFailed is set. That call and every later call return
            /// default(TRet), which is null for reference types and 0 for int.
            /// </summary>
            public TRet Call()
            {
                if (_delegate == null)
                {
                    Log.Debug("_delegate is null. Returning default value.");
                    return default(TRet);
                }

                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }

                try
                {
                    return _delegate();
                }
                catch (ObjectDisposedException)
                {
                    // Only this call returns default. A fresh StackTrace is captured so the log
                    // shows the calling stack, which the caught exception is not logged with here.
                    Log.Warn(
                        $"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                    // if the object has been Disposed, then the Delegate is still valid to use, so we don't mark _callFailed
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }

                return default(TRet);
            }

            #endregion
        }

        public sealed class SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>
        {
            #region Private Members

            private bool _callFailed = false;

            private readonly ZeroParameterInstanceMethodDelegate<TRet, TOwner> _delegate;

            #endregion

            #region Static Members

            /// <summary>
            /// Passes typeof(TOwner) as the last argument, matching the owner parameter of the
            /// delegate type; a failed build still yields a wrapper around a null delegate.
            /// </summary>
            internal static SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> Create(Type runtimeType,
                string methodName, Type[] paramTypes)
            {
                ZeroParameterInstanceMethodDelegate<TRet, TOwner> del = null;

                try
                {
                    del = (ZeroParameterInstanceMethodDelegate<TRet, TOwner>)MethodDelegateFactory.CreateInstanceMethodDelegate<TRet, TOwner>(
                        typeof(ZeroParameterInstanceMethodDelegate<TRet, TOwner>),
                        runtimeType,
                        methodName,
                        paramTypes,
                        new[] {typeof(TOwner)}
                    );
                }
                catch (Exception ex)
                {
                    Log.Warn(ex,
                        $"An Exception occurred while creating ZeroParamInstanceMethodDelegate {runtimeType.Name}_{methodName}: {2}");
                }

                return new SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>(del);
            }

            #endregion

            #region Constructor

            public SafeZeroParameterInstanceMethodDelegate(ZeroParameterInstanceMethodDelegate<TRet, TOwner> @delegate)
            {
                _delegate = @delegate;
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// The owner is passed straight through without a null check, so whatever the delegate
            /// does with a null owner is handled only by the catch blocks below.
            /// </summary>
            public TRet Call(TOwner owner)
            {
                if (_delegate == null)
                {
                    Log.Debug("_delegate is null. Returning default value.");
                    return default(TRet);
                }

                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }

                try
                {
                    return _delegate(owner);
                }
                catch (ObjectDisposedException)
                {
                    Log.Warn(
                        $"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                    // if the object has been Disposed, then the Delegate is still valid to use, so we don't mark _callFailed
                }
                catch (Exception ex)
                {
                    // The latch lives on the wrapper, not per owner, so one owner's failure
                    // disables the call for every owner that later uses this wrapper.
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }

                return default(TRet);
            }

            #endregion
        }

        public sealed class SafeZeroParameterStaticMethodDelegate<TRet>
        {
            #region Private Members

            private bool _callFailed = false;

            private readonly ZeroParameterStaticMethodDelegate<TRet> _delegate;

            #endregion

            #region Static Members

            /// <summary>
            /// Uses Type.EmptyTypes as the last argument, since a static delegate has no owner
            /// argument; failures are logged and give a wrapper with a null delegate.
            /// </summary>
            internal static SafeZeroParameterStaticMethodDelegate<TRet> Create(Type runtimeType, string methodName,
                Type[] paramTypes)
            {
                ZeroParameterStaticMethodDelegate<TRet> del = null;

                try
                {
                    del = (ZeroParameterStaticMethodDelegate<TRet>)MethodDelegateFactory.CreateStaticMethodDelegate<TRet>(
                        typeof(ZeroParameterStaticMethodDelegate<TRet>),
                        runtimeType,
                        methodName,
                        paramTypes,
                        Type.EmptyTypes
                    );
                }
                catch (Exception ex)
                {
                    Log.Warn(ex,
                        $"An Exception occurred while creating ZeroParamStaticMethodDelegate {runtimeType.Name}_{methodName}");
                }

                return new SafeZeroParameterStaticMethodDelegate<TRet>(del);
            }

            #endregion

            #region Constructor

            public SafeZeroParameterStaticMethodDelegate(ZeroParameterStaticMethodDelegate<TRet> @delegate)
            {
                _delegate = @delegate;
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Same guard order as the other wrappers; default(TRet) is returned for a null
            /// delegate, a latched failure, or an exception caught below.
            /// </summary>
            public TRet Call()
            {
                if (_delegate == null)
                {
                    Log.Debug("_delegate is null. Returning default value.");
                    return default(TRet);
                }

                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }

                try
                {
                    return _delegate();
                }
                catch (ObjectDisposedException)
                {
                    Log.Warn(
                        $"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                    // if the object has been Disposed, then the Delegate is still valid to use, so we don't mark _callFailed
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }

                return default(TRet);
            }

            #endregion
        }

        public sealed class SafeZeroParameterVoidInstanceMethodDelegate<TOwner>
        {
            #region Private Members

            private bool _callFailed = false;

            private readonly ZeroParameterVoidInstanceMethodDelegate<TOwner> _delegate;

            #endregion

            #region Static Members

            /// <summary>
            /// Like the returning instance form, passes typeof(TOwner) as the last argument; only
            /// the factory method and the delegate type differ.
            /// </summary>
            internal static SafeZeroParameterVoidInstanceMethodDelegate<TOwner> Create(Type runtimeType,
                string methodName, Type[] paramTypes)
            {
                ZeroParameterVoidInstanceMethodDelegate<TOwner> del = null;

                try
                {
                    del = (ZeroParameterVoidInstanceMethodDelegate<TOwner>)MethodDelegateFactory.CreateVoidInstanceMethodDelegate<TOwner>(
                        typeof(ZeroParameterVoidInstanceMethodDelegate<TOwner>),
                        runtimeType,
                        methodName,
                        paramTypes,
                        new[] {typeof(TOwner)}
                    );
                }
                catch (Exception ex)
                {
                    Log.Warn(ex,
                        $"An Exception occurred while creating ZeroParamVoidInstanceMethodDelegate {runtimeType.Name}_{methodName}");
                }

                return new SafeZeroParameterVoidInstanceMethodDelegate<TOwner>(del);
            }

            #endregion

            #region Constructor

            public SafeZeroParameterVoidInstanceMethodDelegate(
                ZeroParameterVoidInstanceMethodDelegate<TOwner> @delegate)
            {
                _delegate = @delegate;
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// With no return value, every failure path just returns, so a caller cannot tell a
            /// skipped or failed call from a successful one except through the log.
            /// </summary>
            public void Call(TOwner owner)
            {
                if (_delegate == null)
                {
                    Log.Debug("_delegate is null");
                    return;
                }

                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}");
                    return;
                }

                try
                {
                    _delegate(owner);
                }
                catch (ObjectDisposedException)
                {
                    Log.Warn(
                        $"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                    // if the object has been Disposed, then the Delegate is still valid to use, so we don't mark _callFailed
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }
            }

            #endregion
        }

        public sealed class SafeZeroParameterVoidStaticMethodDelegate
        {
            #region Private Members

            private bool _callFailed = false;

            private readonly ZeroParameterVoidStaticMethodDelegate _delegate;

            #endregion

            #region Static Members

            /// <summary>
            /// Static void form: Type.EmptyTypes as the last argument, and any factory failure
            /// still returns a wrapper around a null delegate.
            /// </summary>
            internal static SafeZeroParameterVoidStaticMethodDelegate Create(Type runtimeType, string methodName,
                Type[] paramTypes)
            {
                ZeroParameterVoidStaticMethodDelegate del = null;

                try
                {
                    del = (ZeroParameterVoidStaticMethodDelegate)MethodDelegateFactory.CreateVoidStaticMethodDelegate(
                        typeof(ZeroParameterVoidStaticMethodDelegate),
                        runtimeType,
                        methodName,
                        paramTypes,
                        Type.EmptyTypes
                    );
                }
                catch (Exception ex)
                {
                    Log.Warn(ex,
                        $"An Exception occurred while creating ZeroParamVoidStaticMethodDelegate {runtimeType.Name}_{methodName}: {2}");
                }

                return new SafeZeroParameterVoidStaticMethodDelegate(del);
            }

            #endregion

            #region Constructor

            public SafeZeroParameterVoidStaticMethodDelegate(ZeroParameterVoidStaticMethodDelegate @delegate)
            {
                _delegate = @delegate;
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Runs the static method at most until its first non-disposal failure. Afterwards each
            /// call only writes a debug entry and returns.
            /// </summary>
            public void Call()
            {
                if (_delegate == null)
                {
                    Log.Debug("_delegate is null");
                    return;
                }

                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}");
                    return;
                }

                try
                {
                    _delegate();
                }
                catch (ObjectDisposedException)
                {
                    Log.Warn(
                        $"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                    // if the object has been Disposed, then the Delegate is still valid to use, so we don't mark _callFailed
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }
            }

            #endregion
        }

        #endregion
    }
}

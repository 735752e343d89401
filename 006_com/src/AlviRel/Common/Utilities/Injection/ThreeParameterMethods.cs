/*
 * Turns methods and constructors looked up at runtime, given a target type, a method name and
 * parameter types, into strongly typed three-argument delegates built through
 * MethodDelegateFactory. Each of these delegates is held in a wrapper that guards every call to
 * it. Each InitOnce overload fills a caller's ref field once, using the matching nested Create.
 * Create logs any exception raised while building the delegate and still returns a wrapper, which
 * then holds a null delegate. A wrapper's Call returns default(TRet), or simply returns for void
 * shapes, when its delegate is null or has thrown before. Exceptions from the target are logged
 * rather than propagated.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Injection
{
    /// <summary>
    /// Five delegate shapes are declared here, each paired with one wrapper class and one InitOnce
    /// overload: constructor, instance with result, instance void, static with result and static
    /// void.
    /// </summary>
    public static class ThreeParameterMethods
    {
        /// <summary>
        /// The shape used for constructors: the three arguments go to the constructor, and the new
        /// object comes back typed as TRet.
        /// </summary>
        public delegate TRet ThreeParameterInstanceConstructorDelegate<TRet, in TParameter0, in TParameter1, in TParameter2>(
            TParameter0 param0,
            TParameter1 param1,
            TParameter2 param2);

        /// <summary>
        /// For instance methods the receiver is passed explicitly as the first argument, owner,
        /// ahead of the three method arguments.
        /// </summary>
        public delegate void ThreeParameterVoidInstanceMethodDelegate<in TOwner, in TParameter0, in TParameter1, in TParameter2>(
            TOwner owner,
            TParameter0 param0,
            TParameter1 param1,
            TParameter2 param2);

        /// <summary>
        /// Because TRet is covariant (out), a delegate of this type can be assigned to one whose
        /// return type is a base type of TRet. The in parameters allow the same in reverse for the
        /// argument types.
        /// </summary>
        public delegate TRet ThreeParameterInstanceMethodDelegate<out TRet, in TOwner, in TParameter0, in TParameter1, in TParameter2>(
            TOwner owner,
            TParameter0 param0,
            TParameter1 param1,
            TParameter2 param2);

        /// <summary>
        /// This is the static counterpart of the void instance shape, so it has no owner argument.
        /// </summary>
        public delegate void ThreeParameterVoidStaticMethodDelegate<in TParameter0, in TParameter1, in TParameter2>(
            TParameter0 param0,
            TParameter1 param1,
            TParameter2 param2);

        /// <summary>
        /// The static shape with a result: three arguments in, TRet out.
        /// </summary>
        public delegate TRet ThreeParameterStaticMethodDelegate<out TRet, in TParameter0, in TParameter1, in TParameter2>(
            TParameter0 param0,
            TParameter1 param1,
            TParameter2 param2);

        /// <summary>
        /// A single logger is shared by every nested wrapper class, which can reach this private
        /// static field because they are nested in this class.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Injection.ThreeParameterMethods");

        /// <summary>
        /// EnsureInitialized runs the factory only while the field is null. If threads race, the
        /// factory may run more than once, but only one wrapper is stored. Create never returns
        /// null, so after this call the field is always set. A failed lookup is therefore cached as
        /// a wrapper holding a null delegate and is not retried by later InitOnce calls on the same
        /// field.
        /// </summary>
        public static void InitOnce<TRet, TOwner, TParameter0, TParameter1, TParameter2>(
            ref SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> safeDelegate,
            Type runtimeType, string methodName, Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// This overload is the same lazy, one-time fill for static methods that return a value.
        /// </summary>
        public static void InitOnce<TRet, TParameter0, TParameter1, TParameter2>(
            ref SafeThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2> safeDelegate,
            Type runtimeType, string methodName, Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// This overload is the same lazy, one-time fill for void instance methods.
        /// </summary>
        public static void InitOnce<TOwner, TParameter0, TParameter1, TParameter2>(
            ref SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> safeDelegate,
            Type runtimeType, string methodName, Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// This overload is the same lazy, one-time fill for void static methods.
        /// </summary>
        public static void InitOnce<TParameter0, TParameter1, TParameter2>(
            ref SafeThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2> safeDelegate,
            Type runtimeType, string methodName, Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// Unlike the other overloads, this one takes no method name: actualReturnType names the
        /// concrete type whose constructor is bound, and paramTypes selects the constructor's
        /// parameters.
        /// </summary>
        public static void InitOnce<TRet, TParameter0, TParameter1, TParameter2>
            (ref SafeThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2> safeDelegate,
             Type actualReturnType,
             Type[] paramTypes)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => SafeThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2>.Create(actualReturnType, paramTypes));
        }

        /// <summary>
        /// Wraps a constructor delegate so that construction failures yield default(TRet), which is
        /// null for reference types, instead of an exception.
        /// </summary>
        public sealed class SafeThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2>
        {
            /// <summary>
            /// This field is null when Create failed to build the delegate. Call checks for that
            /// before every invocation.
            /// </summary>
            private readonly ThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2> _delegate;

            /// <summary>
            /// Create is the only internal path that builds this wrapper. It passes both the
            /// runtime paramTypes and the compile-time generic argument types to the factory, and
            /// the result is cast to this class's delegate type.
            /// </summary>
            internal static SafeThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2> Create(Type actualReturnType, Type[] paramTypes)
            {
                ThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2> instanceMethodDelegate = null;

                try
                {
                    instanceMethodDelegate = (ThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2>)MethodDelegateFactory.CreateInstanceConstructorDelegate<TRet>(
                        typeof(ThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2>), actualReturnType, paramTypes,
                        typeof(TParameter0), typeof(TParameter1), typeof(TParameter2));
                }
                catch (Exception ex)
                {
                    // After the warning, execution continues with a null delegate rather than
                    // rethrowing, so InitOnce never sees an exception from here.
                    Log.Warn(ex, $"An Exception occurred while creating ThreeParamInstanceConstructorDelegate for {actualReturnType}");
                }
                // A wrapper is returned on success and on failure alike.
                return new SafeThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2>(instanceMethodDelegate);
            }

            /// <summary>
            /// A null delegate is accepted here and behaves exactly like a failed Create: every
            /// Call returns default.
            /// </summary>
            public SafeThreeParameterInstanceConstructorDelegate(ThreeParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1, TParameter2> @delegate)
            {
                _delegate = @delegate;
            }

            /// <summary>
            /// This flag is set only by the general catch in Call and is never reset, so one such
            /// failure disables the wrapper for its lifetime. It is written without locking.
            /// </summary>
            private bool _callFailed = false;

            /// <summary>
            /// Checks run in order: null delegate, then the earlier-failure flag, then the
            /// invocation. Both checks log at Debug level and return default(TRet) without invoking
            /// anything.
            /// </summary>
            public TRet Call(TParameter0 param0, TParameter1 param1, TParameter2 param2)
            {
                if (_delegate == null)
                {
                    Log.Debug($"{nameof(_delegate)} is null. Returning default value.");
                    return default(TRet);
                }
                if (_callFailed)
                {
                    // The delegate is known to be non-null here, so reading Method.Name for the
                    // message cannot hit a null.
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }

                try
                {
                    return _delegate(param0, param1, param2);
                }
                catch (ObjectDisposedException)
                {
                    // A disposed object is treated as temporary: the current stack trace is
                    // logged, but _callFailed stays false, so the next Call invokes the delegate
                    // again.
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception ex)
                {
                    // Any other exception disables the wrapper. For example, with TRet int, a
                    // first call that throws InvalidOperationException logs it and returns 0;
                    // every later call returns 0 without invoking the target.
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }
                // This line is reached only after one of the two catches has run.
                return default(TRet);
            }
        }

        /// <summary>
        /// The instance-method wrapper: like the constructor wrapper, but each call also takes the
        /// receiver object.
        /// </summary>
        public sealed class SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>
        {
            private readonly ThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> _delegate;

            /// <summary>
            /// Passes typeof(TOwner) as the first of four generic argument types, matching the
            /// owner-first delegate signature.
            /// </summary>
            internal static SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> Create(Type runtimeType, string methodName, Type[] paramTypes)
            {
                ThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> instanceMethodDelegate = null;

                try
                {
                    instanceMethodDelegate = (ThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>)MethodDelegateFactory.CreateInstanceMethodDelegate<TRet, TOwner>(
                        typeof(ThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>), runtimeType, methodName, paramTypes,
                        typeof(TOwner), typeof(TParameter0), typeof(TParameter1), typeof(TParameter2));
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"An Exception occurred while creating ThreeParamInstanceMethodDelegate {runtimeType.Name}_{methodName}: {2}");
                }
                // As with the constructor wrapper, a wrapper is returned even when the delegate
                // could not be built.
                return new SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>(instanceMethodDelegate);
            }

            public SafeThreeParameterInstanceMethodDelegate(ThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> @delegate)
            {
                _delegate = @delegate;
            }

            /// <summary>
            /// Once set, this flag stays set for the wrapper's lifetime; only the general catch in
            /// Call sets it.
            /// </summary>
            private bool _callFailed = false;

            /// <summary>
            /// owner is forwarded unchanged as the receiver. Apart from that, the null, failed and
            /// exception handling is the same as in the constructor wrapper.
            /// </summary>
            public TRet Call(TOwner owner, TParameter0 param0, TParameter1 param1, TParameter2 param2)
            {
                if (_delegate == null)
                {
                    Log.Debug($"{nameof(_delegate)} is null. Returning default value.");
                    return default(TRet);
                }
                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }

                try
                {
                    return _delegate(owner, param0, param1, param2);
                }
                catch (ObjectDisposedException)
                {
                    // On ObjectDisposedException the flag is not set, so later calls, for instance
                    // with a different owner, still reach the target.
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    // From here on, every call with any owner returns default(TRet) without
                    // invoking the method.
                    _callFailed = true;
                }
                return default(TRet);
            }
        }

        /// <summary>
        /// The static-method wrapper with a result; there is no receiver argument.
        /// </summary>
        public sealed class SafeThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2>
        {
            private readonly ThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2> _delegate;

            internal static SafeThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2> Create(Type runtimeType, string methodName, Type[] paramTypes)
            {
                ThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2> staticMethodDelegate = null;

                try
                {
                    // The generic arguments are only the three parameter types, since a static
                    // method has no owner.
                    staticMethodDelegate = (ThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2>)MethodDelegateFactory.CreateStaticMethodDelegate<TRet>(
                        typeof(ThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2>), runtimeType, methodName, paramTypes,
                        typeof(TParameter0), typeof(TParameter1), typeof(TParameter2));
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"An Exception occurred while creating ThreeParamStaticMethodDelegate {runtimeType.Name}_{methodName}");
                }
                return new SafeThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2>(staticMethodDelegate);
            }

            public SafeThreeParameterStaticMethodDelegate(ThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2> @delegate)
            {
                _delegate = @delegate;
            }

            /// <summary>
            /// This flag follows the same one-way rule: set only by the general catch, never
            /// cleared.
            /// </summary>
            private bool _callFailed = false;

            /// <summary>
            /// Returns default(TRet) in each of the four failure cases: null delegate, an earlier
            /// failure, disposal, or any other exception.
            /// </summary>
            public TRet Call(TParameter0 param0, TParameter1 param1, TParameter2 param2)
            {
                if (_delegate == null)
                {
                    Log.Debug($"{nameof(_delegate)} is null. Returning default value.");
                    return default(TRet);
                }
                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }

                try
                {
                    return _delegate(param0, param1, param2);
                }
                catch (ObjectDisposedException)
                {
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    // After this, all later calls skip the target and return default.
                    _callFailed = true;
                }
                return default(TRet);
            }
        }

        /// <summary>
        /// The void instance-method wrapper: the caller learns of no failure, because Call returns
        /// nothing in any path.
        /// </summary>
        public sealed class SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>
        {
            private readonly ThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> _delegate;

            internal static SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> Create(Type runtimeType, string methodName, Type[] paramTypes)
            {
                ThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> instanceMethodDelegate = null;

                try
                {
                    // This branch uses the factory's void instance entry point, which takes the
                    // owner type but no return type.
                    instanceMethodDelegate = (ThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>)MethodDelegateFactory.CreateVoidInstanceMethodDelegate<TOwner>(
                        typeof(ThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>), runtimeType, methodName, paramTypes,
                        typeof(TOwner), typeof(TParameter0), typeof(TParameter1), typeof(TParameter2));
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"An Exception occurred while creating ThreeParamVoidInstanceMethodDelegate {runtimeType.Name}_{methodName}");
                }
                return new SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>(instanceMethodDelegate);
            }

            public SafeThreeParameterVoidInstanceMethodDelegate(ThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> @delegate)
            {
                _delegate = @delegate;
            }

            private bool _callFailed = false;

            /// <summary>
            /// Failures here only log, with no default value to return. Callers cannot tell a
            /// skipped call from a successful one.
            /// </summary>
            public void Call(TOwner owner, TParameter0 param0, TParameter1 param1, TParameter2 param2)
            {
                if (_delegate == null)
                {
                    // The blank return ends the call before any check on _callFailed.
                    Log.Debug($"{nameof(_delegate)} is null");

                    return;
                }
                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}");
                    return;
                }

                try
                {
                    _delegate(owner, param0, param1, param2);
                }
                catch (ObjectDisposedException)
                {
                    // A disposed receiver does not disable later calls.
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    // Any other exception marks the wrapper failed permanently, so later calls
                    // only log at Debug level.
                    _callFailed = true;
                }
            }
        }

        /// <summary>
        /// The void static-method wrapper, the simplest shape: three arguments, no receiver and no
        /// result.
        /// </summary>
        public sealed class SafeThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2>
        {
            private readonly ThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2> _delegate;

            internal static SafeThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2> Create(Type runtimeType, string methodName, Type[] paramTypes)
            {
                ThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2> staticMethodDelegate = null;

                try
                {
                    // This factory call has no generic type argument, because there is neither a
                    // result nor an owner type to carry.
                    staticMethodDelegate = (ThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2>)MethodDelegateFactory.CreateVoidStaticMethodDelegate(
                        typeof(ThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2>), runtimeType, methodName, paramTypes,
                        typeof(TParameter0), typeof(TParameter1), typeof(TParameter2));
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"An Exception occurred while creating ThreeParamVoidStaticMethodDelegate {runtimeType.Name}_{methodName}: {2}");
                }
                return new SafeThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2>(staticMethodDelegate);
            }

            public SafeThreeParameterVoidStaticMethodDelegate(ThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2> @delegate)
            {
                _delegate = @delegate;
            }

            /// <summary>
            /// As in the other wrappers, this flag is one-way and unsynchronized.
            /// </summary>
            private bool _callFailed = false;

            /// <summary>
            /// Follows the same guard order as the other Call methods: null delegate, then the
            /// earlier-failure flag, then the invocation inside try.
            /// </summary>
            public void Call(TParameter0 param0, TParameter1 param1, TParameter2 param2)
            {
                if (_delegate == null)
                {
                    Log.Debug($"{nameof(_delegate)} is null");

                    return;
                }
                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}");
                    return;
                }

                try
                {
                    _delegate(param0, param1, param2);
                }
                catch (ObjectDisposedException)
                {
                    // Disposal is logged with a stack trace and leaves the wrapper usable.
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, $"{_delegate.Method.Name} failed.");
                    // Other exceptions turn every later Call into a logged no-op.
                    _callFailed = true;
                }
            }
        }
    }
}

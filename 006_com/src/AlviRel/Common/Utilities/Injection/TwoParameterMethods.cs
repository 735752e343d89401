/*
 * Wraps delegates from MethodDelegateFactory for two-argument targets (a constructor, instance and
 * static methods, with or without a result) so that failures while building or invoking them are
 * logged instead of thrown. Each wrapper's Create asks the factory for a delegate, logs any
 * exception and keeps null, then passes the result to the constructor. Call returns default(TRet),
 * or does nothing, when the delegate is null. After the first exception other than
 * ObjectDisposedException it sets a failure flag and stops invoking the target. The InitOnce
 * overloads fill a field passed by ref on first use through LazyInitializer, so one wrapper is
 * built for that field and then reused.
 */
using System;
using System.Diagnostics;
using AlviRel.Log;
using System.Threading;

namespace AlviRel.Common.Utilities.Injection
{
    public static class TwoParameterMethods
    {
        /// <summary>
        /// Shared by every nested wrapper class below; all of their warning and debug messages go
        /// through this one logger.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Injection.TwoParameterMethods");

		/// <summary>
		/// Shape the factory's result is cast to: the two arguments go straight to the constructor,
		/// with no owner argument, and the constructed object comes back as TRet.
		/// </summary>
		public delegate TRet TwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1>(TParameter0 param0, TParameter1 param1);
		/// <summary>
		/// Holds one constructor delegate, which may be null, plus a failure flag that stays set
		/// once raised; instances are normally built through Create or InitOnce.
		/// </summary>
		public sealed class SafeTwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1>
		{       
			/// <summary>
			/// actualReturnType is the concrete type to construct and may differ from TRet; it is
			/// forwarded to the factory together with paramTypes and the two generic parameter
			/// types.
			/// </summary>
			internal static SafeTwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1> Create(Type actualReturnType, Type[] paramTypes)
			{
				TwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1> @delegate = null;
				try
				{
					// The cast sits inside the try, so a factory result of another delegate type
					// is caught and logged like a factory exception, and @delegate stays null.
					@delegate = (TwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1>)MethodDelegateFactory.CreateInstanceConstructorDelegate<TRet>(typeof (TwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1>), actualReturnType, paramTypes, typeof(TParameter0), typeof(TParameter1));
				}
				catch (Exception e)
				{
					Log.Warn(e, $"An Exception occurred while creating TwoParamInstanceConstructorDelegate for {actualReturnType}");
				}
				// A wrapper is returned even on failure, so callers always get an object whose
				// Call yields default(TRet) instead of a null reference.
				return new SafeTwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1>(@delegate);
			}
            
            /// <summary>
            /// Set only by a non-disposal exception in Call and never cleared, so one such failure
            /// disables this wrapper for its lifetime; reads and writes are not locked.
            /// </summary>
            private bool _callFailed;
            private readonly TwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1> _delegate;
            
            public SafeTwoParameterInstanceConstructorDelegate(TwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1> @delegate)
			{
				_delegate = @delegate;
			}
            
            /// <summary>
            /// Returns default(TRet) in three cases: no delegate, an earlier failure, or an
            /// exception now. That is null for a reference TRet and 0 for int, so a target that
            /// really returns 0 looks the same as a failure.
            /// </summary>
            public TRet Call(TParameter0 param0, TParameter1 param1) {
                if (_delegate == null) {
                    Log.Debug("_delegate is null. Returning default value.");
                    return default(TRet);
                }
                // Checked before every invocation, so after a recorded failure the target is not
                // called again and only a debug message is written.
                if (_callFailed) {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }
                try {
                    return _delegate(param0, param1);
                }
                catch (ObjectDisposedException) {
                    // A disposed object is treated as transient: the call is logged with the
                    // current stack, but _callFailed stays false, so the next Call tries the
                    // target again.
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception e) {
                    Log.Warn(e, $"{_delegate.Method.Name} failed.");
                    // Any other exception sets the flag. For example, if the target throws
                    // InvalidOperationException on the first call, that Call logs a warning, and
                    // every later Call returns default(TRet) without invoking it.
                    _callFailed = true;
                }
                return default(TRet);
            }
		}



		/// <summary>
		/// Instance-method form: the object the method runs on is passed first as owner, followed
		/// by the two arguments.
		/// </summary>
		public delegate TRet TwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>(TOwner owner, TParameter0 param0, TParameter1 param1);
		public sealed class SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>
		{       
			/// <summary>
			/// runtimeType, methodName and paramTypes are forwarded to the factory along with
			/// TOwner and the two parameter types; here the type and method name are used only in
			/// the warning text.
			/// </summary>
			internal static SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> Create(Type runtimeType, string methodName, Type[] paramTypes)
			{
				TwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> @delegate = null;
				try
				{
					// As in the constructor wrapper, the cast is inside the try, so a mismatched
					// delegate type ends as a logged warning and a null delegate.
					@delegate = (TwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>)MethodDelegateFactory.CreateInstanceMethodDelegate<TRet, TOwner>(typeof (TwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>), runtimeType, methodName, paramTypes, typeof(TOwner), typeof(TParameter0), typeof(TParameter1));
				}
				catch (Exception e)
				{
					Log.Warn(e, $"An Exception occurred while creating TwoParamInstanceMethodDelegate {runtimeType.Name}_{methodName}: {2}");
				}
				return new SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>(@delegate);
			}
            
            private bool _callFailed;
            private readonly TwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> _delegate;
            
            public SafeTwoParameterInstanceMethodDelegate(TwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> @delegate)
			{
				_delegate = @delegate;
			}
            
            /// <summary>
            /// Same order of checks as the constructor wrapper's Call, with owner passed as the
            /// target's first argument.
            /// </summary>
            public TRet Call(TOwner owner, TParameter0 param0, TParameter1 param1) {
                if (_delegate == null) {
                    Log.Debug("_delegate is null. Returning default value.");
                    return default(TRet);
                }
                if (_callFailed) {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }
                try {
                    return _delegate(owner, param0, param1);
                }
                catch (ObjectDisposedException) {
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception e) {
                    Log.Warn(e, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }
                return default(TRet);
            }
		}



		/// <summary>
		/// Static form: no owner argument, so the delegate has the same shape as the constructor
		/// one but is created from runtimeType and methodName.
		/// </summary>
		public delegate TRet TwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1>(TParameter0 param0, TParameter1 param1);
		public sealed class SafeTwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1>
		{       
			internal static SafeTwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1> Create(Type runtimeType, string methodName, Type[] paramTypes)
			{
				TwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1> @delegate = null;
				try
				{
					// Uses the factory's static-method entry, which is given no owner type.
					@delegate = (TwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1>)MethodDelegateFactory.CreateStaticMethodDelegate<TRet>(typeof (TwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1>), runtimeType, methodName, paramTypes, typeof(TParameter0), typeof(TParameter1));
				}
				catch (Exception e)
				{
					Log.Warn(e, $"An Exception occurred while creating TwoParamStaticMethodDelegate {runtimeType.Name}_{methodName}");
				}
				return new SafeTwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1>(@delegate);
			}
            
            private bool _callFailed;
            private readonly TwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1> _delegate;
            
            public SafeTwoParameterStaticMethodDelegate(TwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1> @delegate)
			{
				_delegate = @delegate;
			}
            
            public TRet Call(TParameter0 param0, TParameter1 param1) {
                if (_delegate == null) {
                    Log.Debug("_delegate is null. Returning default value.");
                    return default(TRet);
                }
                if (_callFailed) {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }
                try {
                    return _delegate(param0, param1);
                }
                catch (ObjectDisposedException) {
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception e) {
                    Log.Warn(e, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }
                return default(TRet);
            }
		}



		/// <summary>
		/// Void instance form: there is no result to default, so every failure path simply returns.
		/// </summary>
		public delegate void TwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>(TOwner owner, TParameter0 param0, TParameter1 param1);
		public sealed class SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>
		{       
			internal static SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> Create(Type runtimeType, string methodName, Type[] paramTypes)
			{
				TwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> @delegate = null;
				try
				{
					@delegate = (TwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>)MethodDelegateFactory.CreateVoidInstanceMethodDelegate<TOwner>(typeof (TwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>), runtimeType, methodName, paramTypes, typeof(TOwner), typeof(TParameter0), typeof(TParameter1));
				}
				catch (Exception e)
				{
					Log.Warn(e, $"An Exception occurred while creating TwoParamVoidInstanceMethodDelegate {runtimeType.Name}_{methodName}");
				}
				return new SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>(@delegate);
			}
            
            private bool _callFailed;
            private readonly TwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> _delegate;	        
            
            public SafeTwoParameterVoidInstanceMethodDelegate(TwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> @delegate)
			{
				_delegate = @delegate;
			}
            
            /// <summary>
            /// Callers get no signal that the target was skipped or failed; the only trace is the
            /// log.
            /// </summary>
            public void Call(TOwner owner, TParameter0 param0, TParameter1 param1) {
                if (_delegate == null) {
                    Log.Debug("_delegate is null");
                    return;
                }
                if (_callFailed) {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}");
                    return;
                }
                try {
                    _delegate(owner, param0, param1);
                }
                catch (ObjectDisposedException) {
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception e) {
                    Log.Warn(e, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }
            }
		}



		/// <summary>
		/// Void static form: it has neither the owner argument of the instance wrappers nor a
		/// result.
		/// </summary>
		public delegate void TwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1>(TParameter0 param0, TParameter1 param1);
		public sealed class SafeTwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1>
		{       
			internal static SafeTwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1> Create(Type runtimeType, string methodName, Type[] paramTypes)
			{
				TwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1> @delegate = null;
				try
				{
					// The only factory call made without a generic type argument, since there is
					// neither a return type nor an owner type to supply.
					@delegate = (TwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1>)MethodDelegateFactory.CreateVoidStaticMethodDelegate(typeof (TwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1>), runtimeType, methodName, paramTypes, typeof(TParameter0), typeof(TParameter1));
				}
				catch (Exception e)
				{
					Log.Warn(e, $"An Exception occurred while creating TwoParamVoidStaticMethodDelegate {runtimeType.Name}_{methodName}: {2}");
				}
				return new SafeTwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1>(@delegate);
			}
            
            private bool _callFailed;
            private readonly TwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1> _delegate;	        
            
            public SafeTwoParameterVoidStaticMethodDelegate(TwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1> @delegate)
			{
				_delegate = @delegate;
			}
            
            /// <summary>
            /// Same null check, failure flag and disposal handling as the void instance Call.
            /// </summary>
            public void Call(TParameter0 param0, TParameter1 param1) {
                if (_delegate == null) {
                    Log.Debug("_delegate is null");
                    return;
                }
                if (_callFailed) {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}");
                    return;
                }
                try {
                    _delegate(param0, param1);
                }
                catch (ObjectDisposedException) {
                    Log.Warn($"{_delegate.Method.Name} failed. Object was disposed\r\n{new StackTrace()}");
                }
                catch (Exception e) {
                    Log.Warn(e, $"{_delegate.Method.Name} failed.");
                    _callFailed = true;
                }
            }
		}


        /// <summary>
        /// Each InitOnce overload fills safeDelegate only while it is null; once it is set, the
        /// arguments of later calls are ignored, so a field should be bound to one target.
        /// </summary>
        public static void InitOnce<TRet, TParameter0, TParameter1>(ref SafeTwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1> safeDelegate, Type actualReturnType, params Type[] paramTypes) {
            // EnsureInitialized may run the lambda on several racing threads but publishes only
            // one result. Create never returns null, so the field is non-null after this returns.
            LazyInitializer.EnsureInitialized(ref safeDelegate, () => SafeTwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1>.Create(actualReturnType, paramTypes));
        }

        /// <summary>
        /// Overload for instance methods with a result; TOwner is inferred from the field's
        /// declared type, not from runtimeType.
        /// </summary>
        public static void InitOnce<TRet, TOwner, TParameter0, TParameter1>(ref SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> safeDelegate, Type runtimeType, string methodName, params Type[] paramTypes) {
            LazyInitializer.EnsureInitialized(ref safeDelegate, () => SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// Overload for static methods with a result; it differs from the constructor overload only
        /// in the wrapper type of the ref field.
        /// </summary>
        public static void InitOnce<TRet, TParameter0, TParameter1>(ref SafeTwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1> safeDelegate, Type runtimeType, string methodName, params Type[] paramTypes) {
            LazyInitializer.EnsureInitialized(ref safeDelegate, () => SafeTwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// Overload for void instance methods.
        /// </summary>
        public static void InitOnce<TOwner, TParameter0, TParameter1>(ref SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> safeDelegate, Type runtimeType, string methodName, params Type[] paramTypes) {
            LazyInitializer.EnsureInitialized(ref safeDelegate, () => SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>.Create(runtimeType, methodName, paramTypes));
        }

        /// <summary>
        /// Overload for void static methods.
        /// </summary>
        public static void InitOnce<TParameter0, TParameter1>(ref SafeTwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1> safeDelegate, Type runtimeType, string methodName, params Type[] paramTypes) {
            LazyInitializer.EnsureInitialized(ref safeDelegate, () => SafeTwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1>.Create(runtimeType, methodName, paramTypes));
        }
    }
}

/*
 * Builds typed delegates for a one-parameter constructor or method that is picked at run time by a
 * Type, a method name and parameter types, and wraps each delegate so that exceptions thrown by
 * the target are caught and logged. Each InitOnce overload fills a caller-owned field once,
 * through LazyInitializer, by calling the matching wrapper's Create. Create passes the lookup data
 * to MethodDelegateFactory and logs any exception. It returns a wrapper even when binding fails,
 * and that wrapper then holds a null delegate. Each wrapper's Call returns default, or does
 * nothing for the void forms, while the delegate is null or has failed before; otherwise it
 * invokes the delegate.
 */
using System;
using System.Threading;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Injection
{
  public static class OneParameterMethods
  {
    /// <summary>
    /// Shared by every nested wrapper for both creation warnings and call diagnostics.
    /// </summary>
    private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Injection.OneParameterMethods");

    /// <summary>
    /// Leaves safeDelegate untouched when it is already non-null, so later calls with different
    /// arguments have no effect. Create never returns null, so the field is set after the first
    /// call even when binding failed, and a failed binding is not retried. Under a race,
    /// LazyInitializer may run the factory on more than one thread but publishes only one result.
    /// </summary>
    public static void InitOnce<TRet, TParameter0>(ref SafeOneParameterInstanceConstructorDelegate<TRet, TParameter0> safeDelegate, Type actualReturnType, params Type[] paramTypes)
    {
        LazyInitializer.EnsureInitialized(ref safeDelegate, () =>
        {
            return SafeOneParameterInstanceConstructorDelegate<TRet, TParameter0>.Create(actualReturnType, paramTypes);
        });
    }

    /// <summary>
    /// Same once-only pattern; TOwner is the receiver type, which the wrapped delegate takes as its
    /// first argument.
    /// </summary>
    public static void InitOnce<TRet, TOwner, TParameter0>(ref SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> safeDelegate, Type runtimeType, string methodName, params Type[] paramTypes)
    {
        LazyInitializer.EnsureInitialized(ref safeDelegate, () =>
        {
            return SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>.Create(runtimeType, methodName, paramTypes);
        });
    }

    /// <summary>
    /// Same once-only pattern for a static method that returns TRet.
    /// </summary>
    public static void InitOnce<TRet, TParameter0>(ref SafeOneParameterStaticMethodDelegate<TRet, TParameter0> safeDelegate, Type runtimeType, string methodName, params Type[] paramTypes)
    {
        LazyInitializer.EnsureInitialized(ref safeDelegate, () =>
        {
            return SafeOneParameterStaticMethodDelegate<TRet, TParameter0>.Create(runtimeType, methodName, paramTypes);
        });
    }

    /// <summary>
    /// Same once-only pattern for an instance method with no return value.
    /// </summary>
    public static void InitOnce<TOwner, TParameter0>(ref SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> safeDelegate, Type runtimeType, string methodName, params Type[] paramTypes)
    {
        LazyInitializer.EnsureInitialized(ref safeDelegate, () =>
        {
            return SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>.Create(runtimeType, methodName, paramTypes);
        });
    }

    /// <summary>
    /// Same once-only pattern for a static method with no return value.
    /// </summary>
    public static void InitOnce<TParameter0>(ref SafeOneParameterVoidStaticMethodDelegate<TParameter0> safeDelegate, Type runtimeType, string methodName, params Type[] paramTypes)
    {
        LazyInitializer.EnsureInitialized(ref safeDelegate, () =>
        {
            return SafeOneParameterVoidStaticMethodDelegate<TParameter0>.Create(runtimeType, methodName, paramTypes);
        });
    }

    /// <summary>
    /// The instance shapes take the receiver ahead of param0, while the constructor and static
    /// shapes take only param0.
    /// </summary>
    public delegate TRet OneParameterInstanceConstructorDelegate<TRet, TParameter0>(TParameter0 param0);
    public delegate TRet OneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>(TOwner owner, TParameter0 param0);
    public delegate TRet OneParameterStaticMethodDelegate<TRet, TParameter0>(TParameter0 param0);
    public delegate void OneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>(TOwner owner, TParameter0 param0);
    public delegate void OneParameterVoidStaticMethodDelegate<TParameter0>(TParameter0 param0);

    /// <summary>
    /// Wraps a one-argument constructor delegate so that a missing or failing target yields
    /// default(TRet) instead of an exception.
    /// </summary>
    public sealed class SafeOneParameterInstanceConstructorDelegate<TRet, TParameter0>
    {
      /// <summary>
      /// Becomes true after the first call that throws anything other than ObjectDisposedException.
      /// It is never reset, so that wrapper stays disabled for its lifetime.
      /// </summary>
      private bool _callFailed;
      /// <summary>
      /// Null when Create could not bind the constructor; Call checks for this on every use.
      /// </summary>
      private readonly OneParameterInstanceConstructorDelegate<TRet, TParameter0> _delegate;

      /// <summary>
      /// Passes the delegate type, the type to construct, the lookup parameter types and the
      /// delegate's own parameter list (only TParameter0) to the factory, then casts the result. An
      /// exception from the factory or from the cast is logged and leaves method null.
      /// </summary>
      internal static SafeOneParameterInstanceConstructorDelegate<TRet, TParameter0> Create(Type actualReturnType, Type[] paramTypes)
      {
        OneParameterInstanceConstructorDelegate<TRet, TParameter0> method = null;
        try
        {
          method = (OneParameterInstanceConstructorDelegate<TRet, TParameter0>)MethodDelegateFactory.CreateInstanceConstructorDelegate<TRet>(typeof(OneParameterInstanceConstructorDelegate<TRet, TParameter0>), actualReturnType, paramTypes, new Type[] { typeof(TParameter0) });
        }
        catch (Exception ex)
        {
            Log.Warn(ex, $"An Exception occurred while creating OneParamInstanceConstructorDelegate for {actualReturnType}");
        }

        return new SafeOneParameterInstanceConstructorDelegate<TRet, TParameter0>(method);
      }

      /// <summary>
      /// Accepts null, which is how a failed binding is represented.
      /// </summary>
      public SafeOneParameterInstanceConstructorDelegate(OneParameterInstanceConstructorDelegate<TRet, TParameter0> @delegate)
      {
        this._delegate = @delegate;
      }

      /// <summary>
      /// The null check must come before the failure check, because the failure branch reads
      /// _delegate.Method.Name.
      /// </summary>
      public TRet Call(TParameter0 param0)
      {
        if (this._delegate == null)
        {
          Log.Debug("_delegate is null. Returning default value.");
          // For TRet = int this returns 0 and for a reference type null, so callers cannot tell a
          // skipped call from a real default result.
          return default(TRet);
        }
        if (this._callFailed)
        {
          Log.Debug($"Call has failed with delegate: {this._delegate.Method.Name}. Returning default value.");
          return default(TRet);
        }
        try
        {
          return this._delegate(param0);
        }
        catch (ObjectDisposedException)
        {
          // Disposal is logged with the current stack trace but does not set _callFailed, so the
          // next Call invokes the delegate again.
          Log.Warn($"{this._delegate.Method.Name} failed. Object was disposed\r\n{new System.Diagnostics.StackTrace()}");
        }
        catch (Exception exception)
        {
          Log.Warn(exception, $"{this._delegate.Method.Name} failed.");
          // Any other exception disables this wrapper, and later calls short-circuit at the
          // failure check.
          this._callFailed = true;
        }
        // Reached only after one of the catch blocks has run.
        return default(TRet);
      }
    }

    /// <summary>
    /// Instance-method counterpart: the receiver is passed on every Call, not captured at creation.
    /// </summary>
    public sealed class SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>
    {
      private bool _callFailed;
      private readonly OneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> _delegate;

      public static SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> Create(Type runtimeType, string methodName, Type[] paramTypes)
      {
        OneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> method = null;
        try
        {
          // The delegate's parameter list is TOwner followed by TParameter0, matching
          // OneParameterInstanceMethodDelegate.
          method = (OneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>)MethodDelegateFactory.CreateInstanceMethodDelegate<TRet, TOwner>(typeof(OneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>), runtimeType, methodName, paramTypes, new Type[] { typeof(TOwner), typeof(TParameter0) });
        }
        catch (Exception ex)
        {
            Log.Warn(ex, $"An Exception occurred while creating OneParamInstanceMethodDelegate {runtimeType.Name}_{methodName}: {2}");
        }

        return new SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>(method);
      }

      public SafeOneParameterInstanceMethodDelegate(OneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> @delegate)
      {
        this._delegate = @delegate;
      }

      /// <summary>
      /// Uses the same null-then-failed check order and the same disposal rule as the constructor
      /// wrapper.
      /// </summary>
      public TRet Call(TOwner owner, TParameter0 param0)
      {
        if (this._delegate == null)
        {
          Log.Debug("_delegate is null. Returning default value.");
          return default(TRet);
        }
        if (this._callFailed)
        {
          Log.Debug($"Call has failed with delegate: {this._delegate.Method.Name}. Returning default value.");
          return default(TRet);
        }
        try
        {
          // A null owner is passed through to the target, and whatever that throws is handled by
          // the catch blocks below.
          return this._delegate(owner, param0);
        }
        catch (ObjectDisposedException)
        {
          Log.Warn($"{this._delegate.Method.Name} failed. Object was disposed\r\n{new System.Diagnostics.StackTrace()}");
        }
        catch (Exception exception)
        {
          Log.Warn(exception, $"{this._delegate.Method.Name} failed.");
          this._callFailed = true;
        }
        return default(TRet);
      }
    }

    /// <summary>
    /// Static-method counterpart; the target needs no receiver, so only param0 is forwarded.
    /// </summary>
    public sealed class SafeOneParameterStaticMethodDelegate<TRet, TParameter0>
    {
      private bool _callFailed;
      private readonly OneParameterStaticMethodDelegate<TRet, TParameter0> _delegate;

      internal static SafeOneParameterStaticMethodDelegate<TRet, TParameter0> Create(Type runtimeType, string methodName, Type[] paramTypes)
      {
        OneParameterStaticMethodDelegate<TRet, TParameter0> method = null;
        try
        {
          // Only TParameter0 is given as the delegate's parameter list, because a static target
          // has no receiver.
          method = (OneParameterStaticMethodDelegate<TRet, TParameter0>)MethodDelegateFactory.CreateStaticMethodDelegate<TRet>(typeof(OneParameterStaticMethodDelegate<TRet, TParameter0>), runtimeType, methodName, paramTypes, new Type[] { typeof(TParameter0) });
        }
        catch (Exception ex)
        {
            Log.Warn(ex, $"An Exception occurred while creating OneParamStaticMethodDelegate {runtimeType.Name}_{methodName}");
        }

        return new SafeOneParameterStaticMethodDelegate<TRet, TParameter0>(method);
      }

      public SafeOneParameterStaticMethodDelegate(OneParameterStaticMethodDelegate<TRet, TParameter0> @delegate)
      {
        this._delegate = @delegate;
      }

      /// <summary>
      /// Follows the same checks and fallbacks as the other returning wrappers: default(TRet) when
      /// the delegate is null, has failed before, or throws.
      /// </summary>
      public TRet Call(TParameter0 param0)
      {
        if (this._delegate == null)
        {
          Log.Debug("_delegate is null. Returning default value.");
          return default(TRet);
        }
        if (this._callFailed)
        {
          Log.Debug($"Call has failed with delegate: {this._delegate.Method.Name}. Returning default value.");
          return default(TRet);
        }
        try
        {
          return this._delegate(param0);
        }
        catch (ObjectDisposedException)
        {
          Log.Warn($"{this._delegate.Method.Name} failed. Object was disposed\r\n{new System.Diagnostics.StackTrace()}");
        }
        catch (Exception exception)
        {
          Log.Warn(exception, $"{this._delegate.Method.Name} failed.");
          this._callFailed = true;
        }
        return default(TRet);
      }
    }

    /// <summary>
    /// Void instance-method counterpart; failures are reported only through the log, since there is
    /// no return value to signal them.
    /// </summary>
    public sealed class SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>
    {
      private bool _callFailed;
      private readonly OneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> _delegate;

      internal static SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> Create(Type runtimeType, string methodName, Type[] paramTypes)
      {
        OneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> method = null;
        try
        {
          // Uses the factory's void instance entry, typed only by TOwner, with TOwner and
          // TParameter0 as the delegate's parameters.
          method = (OneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>)MethodDelegateFactory.CreateVoidInstanceMethodDelegate<TOwner>(typeof(OneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>), runtimeType, methodName, paramTypes, new Type[] { typeof(TOwner), typeof(TParameter0) });
        }
        catch (Exception ex)
        {
          Log.Warn(ex, $"An Exception occurred while creating OneParamVoidInstanceMethodDelegate {runtimeType.Name}_{methodName}");
        }

        return new SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>(method);
      }

      public SafeOneParameterVoidInstanceMethodDelegate(OneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> @delegate)
      {
        this._delegate = @delegate;
      }

      /// <summary>
      /// Returns silently when the delegate is null or disabled, so the caller cannot detect that
      /// the method did not run.
      /// </summary>
      public void Call(TOwner owner, TParameter0 param0)
      {
        if (this._delegate == null)
        {
          Log.Debug("_delegate is null");
          return;
        }
        if (this._callFailed)
        {
          Log.Debug($"Call has failed with delegate: {this._delegate.Method.Name}");
          return;
        }
        try
        {
          // The owner and param0 are forwarded in the order the delegate type declares.
          this._delegate(owner, param0);
        }
        catch (ObjectDisposedException)
        {
          Log.Warn($"{this._delegate.Method.Name} failed. Object was disposed\r\n{new System.Diagnostics.StackTrace()}");
        }
        catch (Exception exception)
        {
          Log.Warn(exception, $"{this._delegate.Method.Name} failed.");
          // From here on, every Call on this wrapper returns immediately after a debug log.
          this._callFailed = true;
        }
      }
    }

    /// <summary>
    /// Void static counterpart, the simplest wrapper: there is no receiver and no result.
    /// </summary>
    public sealed class SafeOneParameterVoidStaticMethodDelegate<TParameter0>
    {
      private bool _callFailed;
      private readonly OneParameterVoidStaticMethodDelegate<TParameter0> _delegate;

      internal static SafeOneParameterVoidStaticMethodDelegate<TParameter0> Create(Type runtimeType, string methodName, Type[] paramTypes)
      {
        OneParameterVoidStaticMethodDelegate<TParameter0> method = null;
        try
        {
          // The factory entry used here takes no type arguments, because there is neither a return
          // type nor an owner type to supply.
          method = (OneParameterVoidStaticMethodDelegate<TParameter0>)MethodDelegateFactory.CreateVoidStaticMethodDelegate(typeof(OneParameterVoidStaticMethodDelegate<TParameter0>), runtimeType, methodName, paramTypes, new Type[] { typeof(TParameter0) });
        }
        catch (Exception ex)
        {
            Log.Warn(ex, $"An Exception occurred while creating OneParamVoidStaticMethodDelegate {runtimeType.Name}_{methodName}: {2}");
        }

        return new SafeOneParameterVoidStaticMethodDelegate<TParameter0>(method);
      }

      public SafeOneParameterVoidStaticMethodDelegate(OneParameterVoidStaticMethodDelegate<TParameter0> @delegate)
      {
        this._delegate = @delegate;
      }

      /// <summary>
      /// Shares the disposal rule with the other wrappers: an ObjectDisposedException is logged but
      /// leaves the wrapper usable for later calls.
      /// </summary>
      public void Call(TParameter0 param0)
      {
        if (this._delegate == null)
        {
          Log.Debug("_delegate is null");
          return;
        }
        if (this._callFailed)
        {
          Log.Debug($"Call has failed with delegate: {this._delegate.Method.Name}");
          return;
        }
        try
        {
          this._delegate(param0);
        }
        catch (ObjectDisposedException)
        {
          Log.Warn($"{this._delegate.Method.Name} failed. Object was disposed\r\n{new System.Diagnostics.StackTrace()}");
        }
        catch (Exception exception)
        {
          Log.Warn(exception, $"{this._delegate.Method.Name} failed.");
          // A general exception disables this wrapper for good, the same as in the other four
          // wrappers.
          this._callFailed = true;
        }
      }
    }
  }
}

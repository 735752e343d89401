/*
 * Collects the router and path-base middleware objects as they are discovered, then makes a
 * bounded number of tries to build a naming reflector once the router is known and readiness has
 * been signalled. Each setter keeps the first non-null instance it receives, and later different
 * instances are only logged. Each AttemptInitialization call spends one of 25 attempts under a
 * lock. On success it calls the subclass's CreateReflector and marks itself initialized, and once
 * attempts run out further calls do nothing. Subclasses supply CreateReflector and GetMvcBtName.
 */
using System.Linq.Expressions;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal abstract class AAspDotNetCoreMvcNamingInitializer : IAspDotNetCoreMvcNamingInitializer
    {
        protected static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger(
            "com.alvirel.tm.ws.http.AspDotNetCoreMvcNamingInitializer");

        private const int MaxInitializationAttempts = 25;

        /// <summary>
        /// Counts down from 25. Reaching zero while still uninitialized means initialization has
        /// given up, which the setters and CanAttemptInitialization both check.
        /// </summary>
        private volatile int _initializationAttemptsRemaining = MaxInitializationAttempts;

        private readonly object _initializationLock = new object();

        private volatile bool _initialized;

        private object _usePathBaseMiddleware;

        internal object UsePathBaseMiddleware
        {
            get { return _usePathBaseMiddleware; }
        }

        public void SetUsePathBaseMiddleware(object usePathBaseMiddleware)
        {
            if (usePathBaseMiddleware == null)
            {
                return;
            }

            if (_usePathBaseMiddleware == null)
            {
                _usePathBaseMiddleware = usePathBaseMiddleware;

                // A middleware that arrives after every attempt was spent without success will
                // never be used, so this case is warned about rather than silently stored.
                if (!_initialized && _initializationAttemptsRemaining == 0)
                {
                    Log.Warn("Only discovered UsePathBaseMiddleware instance after MVC naming initialization failed.");
                }
            }
            else if (_usePathBaseMiddleware != usePathBaseMiddleware)
            {
                Log.Debug("Found a different instance of UsePathBaseMiddleware. There should be only one!");
            }
        }

        private object _routerMiddleware;

        internal object RouterMiddleware
        {
            get { return _routerMiddleware; }
        }

        public void SetRouterMiddleware(object routerMiddleware)
        {
            if (routerMiddleware == null)
            {
                return;
            }

            if (_routerMiddleware == null )
            {
                _routerMiddleware = routerMiddleware;

                if (!_initialized && _initializationAttemptsRemaining == 0)
                {
                    Log.Warn("Only discovered RouterMiddleware instance after MVC naming initialization failed.");
                }
            }
            else if (_routerMiddleware != routerMiddleware)
            {
                Log.Debug("Found a different instance of RouterMiddleware. There should be only one!");
            }
        }

        public bool InitializationReady { get; set; }

        public bool CanAttemptInitialization
        {
            get { return _initializationAttemptsRemaining > 0; }
        }

        public bool Initialized
        {
            get { return _initialized; }
        }

        public void AttemptInitialization()
        {
            // This unlocked check lets callers skip the lock once initialized or out of attempts.
            // The check is repeated inside the lock because another thread may have changed the
            // state in between.
            if (_initialized || _initializationAttemptsRemaining <= 0)
            {
                return;
            }

            lock (_initializationLock)
            {
                if (_initialized || _initializationAttemptsRemaining == 0)
                {
                    return;
                }

                // The attempt is spent before readiness is checked, so a call made before
                // InitializationReady is set or before the router is found still uses up one of
                // the 25.
                --_initializationAttemptsRemaining;

                if (InitializationReady && RouterMiddleware != null)
                {
                    CreateReflector();
                    _initialized = true;
                    // If initialization succeeds on the third call, 22 attempts remain and the log
                    // reports 25 - 22 = 3 attempts.
                    Log.Info($"MVC naming initialized {(UsePathBaseMiddleware != null ? "with" : "without")} UsePathBaseMiddleware in {MaxInitializationAttempts - _initializationAttemptsRemaining} attempts.");
                }
                else
                {
                    // If the router is known but InitializationReady is still false, the attempt
                    // is spent without any log message.
                    if (RouterMiddleware == null)
                    {
                        if (_initializationAttemptsRemaining == 0)
                        {
                            Log.Warn("Cannot initialize MVC naming because RouterMiddleware could not be found. This ASP.NET Core application possibly uses custom middleware and/or routing.");
                        }
                        else
                        {
                            Log.Debug("RouterMiddleware is still null. Cannot initialize MVC naming yet.");
                        }
                    }
                }
            }
        }

        protected abstract void CreateReflector();

        public abstract string GetMvcBtName(object httpContext);
    }
}

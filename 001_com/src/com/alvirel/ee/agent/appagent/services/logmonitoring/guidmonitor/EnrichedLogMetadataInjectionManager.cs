/*
 * Adds a request GUID and, for registered transactions, the transaction id to the logging context
 * of every active log framework injector when a transaction starts, and removes both keys when it
 * ends. The set of active injectors is built lazily on the first onStart: each registered factory
 * creates an injector, and only those whose Initialize returns true are kept. reset clears that
 * set under the same lock, so the next onStart rebuilds it from fresh instances.
 */
namespace com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor
{
    using AlviRel.Agent.Injectors.Log;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using kernel.spi;
    using transactionmonitor.nonboot.spi;
    using AlviRel.Log;
            
    /// <summary>
    /// This log manager is responsible for adding enriched tags to log metadata
    /// </summary>
    public class EnrichedLogMetadataInjectionManager : LogGuidInjectionManager
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.loganalytics.EnrichedLogGuidInjectionManager");
                    
        /// <summary>
        ///  The list of registered log injectors that are enabled by default in the agent
        /// </summary>
        private static readonly List<Func<ILogMetadataInjector>> _RegisteredInjectors =
            new List<Func<ILogMetadataInjector>>
            {
                () => new NLogContextMetadataInjector(),
                () => new Log4NetContextMetadataInjector(),
                () => new SerilogContextMetadataInjector()
            };
                    
        private readonly IConfigurationChannel _configurationChannel;
        private volatile bool _isEnabled = false;
        private volatile bool _isInitialized = false;
        private readonly object _initializationLock = new object();
        
        /// <summary>
        /// The list of active log injectors that are enbaled as registered by the agent or as in agent config
        /// </summary>
        private List<ILogMetadataInjector> _activeInjectors = new List<ILogMetadataInjector>();
        
                
        public EnrichedLogMetadataInjectionManager(
            IConfigurationChannel configurationChannel) : base()
        {
            _configurationChannel = configurationChannel;
        }

        /// <inheritdoc />
        public bool isEnabled()
        {
            return _isEnabled;
        }

        /// <inheritdoc />
        public void setEnabled(bool enabled)
        {
            _isEnabled = enabled;
        }
        
        /// <inheritdoc />
        public override void onStart(ICurrentTransactionContext currentTransactionContext)
        {
            // Runs before _activeInjectors is read, so the first transaction already sees the
            // initialized set; later calls only read the volatile flag.
            EnsureInitialized();
            
            var requestGuid = currentTransactionContext.getRequestGUIDAndCreateTicIfNotExist();
            // btid stays null for an unregistered transaction, so that key is skipped below while
            // the GUID may still be injected.
            var btid = (string) null;
            if (currentTransactionContext.getTransaction().isRegistered())
            {
                btid = currentTransactionContext.getTransaction().getId().ToString();
            }

            // This loop reads the list reference that is current at the time. Initialization and
            // reset swap in a new list instead of changing a published one, so the list does not
            // change while this loop runs.
            foreach (var injector in _activeInjectors)
            {
                if (requestGuid != null)
                {
                    injector.Inject(LogMetadataKey.torlelin_request_guid, requestGuid);
                }

                if (btid != null)
                {
                    injector.Inject(LogMetadataKey.torlelin_bt_id, btid);
                }
            }
        }

                
        /// <inheritdoc />
        public override void onEnd()
        {
            // Both keys are removed from every active injector, even when only the GUID was
            // injected because btid was null.
            foreach (var injector in _activeInjectors)
            {
                injector.Remove(LogMetadataKey.torlelin_request_guid);
                injector.Remove(LogMetadataKey.torlelin_bt_id);
            }
        }

                        
        /// <inheritdoc />
        public override void reset()
        {
            // Holding the initialization lock stops a concurrent EnsureInitialized from publishing
            // its list and setting the flag after this clear has run.
            lock (_initializationLock)
            {
                _isInitialized = false;
                // The old injectors are dropped without any cleanup call, and the next onStart
                // creates fresh ones from the factories.
                Interlocked.Exchange(ref _activeInjectors, new List<ILogMetadataInjector>());
            }
       }
                    
        /// <summary>
        /// Ensures that the system is initiaized before first use or all registered injectors
        /// </summary>
        private void EnsureInitialized()
        {
            // Uses double-checked locking. The volatile flag is read without the lock on the fast
            // path, then checked again inside the lock so that only one thread builds the list.
            if (!_isInitialized)
            {
                lock (_initializationLock)
                {
                    if (!_isInitialized)
                    {
                        Log.Info("Initializing log injectors");
                        var injectors = new List<ILogMetadataInjector>();
                        foreach (var injector in _RegisteredInjectors)
                        {
                            var logInjector = injector();
                            // Injectors that return false are left out. If all three factories'
                            // injectors fail, the active list is empty and onStart injects
                            // nothing.
                            if (logInjector.Initialize())
                            {
                                injectors.Add(logInjector);
                            }
                        }

                        // The list is complete before it is published and the flag is set
                        // afterwards, so a thread that sees _isInitialized as true also finds the
                        // full list.
                        Interlocked.Exchange(ref _activeInjectors, injectors);
                        _isInitialized = true;
                    }
                } 
            }
        }
    }
}

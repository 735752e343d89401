/*
 * Keeps the agent's business transactions as they move from discovery through registration with
 * the controller, and answers lookups for the registered ones. Discovery methods create
 * transactions in the local or remote unregistered maps, or in a pending map that
 * validatePendingBt later promotes. registerTransactions sends those transactions, rule
 * re-registrations and EUM ids through restRequestHelper. Its response assigns ids and moves
 * accepted transactions into the registered maps, and marks the others as overflowing or
 * blacklisted so later reports fall back to the default overflow transaction. setTransactions
 * swaps in a fresh knownTransactions map of controller ids, which findKnownTransaction uses to
 * build registered transactions directly. A RegisterTask is scheduled at a fixed delay, the maps
 * are bounded, and the maps themselves serve as lock objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using EventHandler = com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.businesstransaction;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.spi;
using static com.alvirel.ee.util.stringop.StringOperations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
  /// <summary>
  /// Store all the transactions that the agent has detected.  This is a single point of synchronized
  /// for all code that makes changes to the transactions, in other words this class makes the
  /// managed transactions in the map "effectively" immutable.
  /// 
  /// This class further maintains a list of transactions that are registered with the Controller and
  /// periodically sends a registration request to add, invalidate, or exclude certain transactions.
  /// 
  /// In general, the array of aggregator keeper objects that are provided to the code running in
  /// the context of a transaction is copy on write, which implicitly makes them thread safe, and
  /// can be get without synchronization.  This effectively allows threads running in the context
  /// of the transaction to get thread specific copies of the aggregators to assure that multiple
  /// threads do not contend with each other as they update aggregate data.
  /// 
  /// This class also further maintains a list of overflow transactions that the agent has detected.
  /// Data based on these transactions will be aggregated into a single overflow bucket.
  /// </summary>
  [NodePropertyListener(id = "BusinessTransactionRegistry")]
  public class BusinessTransactionRegistry : ABusinessTransactionRegistry, IPercentileMethodListener
  {
    /// <summary>
    /// Seconds between registration runs in normal mode. It is both the initial delay and the
    /// period of the fixed-delay schedule.
    /// </summary>
    public const int DEFAULT_REGISTRATION_INTERVAL = 10;

    /// <summary>
    /// Seconds between registration runs in delayed mode. _registerTransactions switches to this
    /// after repeated responses that register nothing, so the default makes runs 30 times less
    /// frequent (300 s against 10 s).
    /// </summary>
    public const int DEFAULT_DELAYED_REGISTRATION_INTERVAL = 300;

    // Maximum Number of BTs that the agent can identify
    public const int DEFAULT_MAX_TRANSACTIONS = 50;

    // Maximum retries to check source of transactions before falling back to the "longest" message
    private const int MAX_RETRIES = 10;

    private const string BUSINESS_TRANSACTION = "BUSINESS_TRANSACTION";

    /// <summary>
    /// Shared by all instances and handed to every RegisterTask created when the schedule is
    /// replaced.
    /// </summary>
    private static readonly ILogger logger = new LazyLogger("com.alvirel.BT.BusinessTransactionRegistry");

    // The outer key is the transaction name and type.
    private readonly ADConcurrentHashMap<BTInfo, AgentBusinessTransaction>
      localUnRegisteredTransactions;

    /// <summary>
    /// Transactions reported through reportPendingDiscoveredTransaction. _registerTransactions
    /// never reads this map, so entries reach the controller only after validatePendingBt moves
    /// them to localUnRegisteredTransactions. filterPendingBt simply drops them.
    /// </summary>
    private readonly ADConcurrentHashMap<BTInfo, AgentBusinessTransaction> localPendingTransactions;

    /// <summary>
    /// Name/type/component key to registered transaction. Several keys can point to one transaction
    /// when the controller returns an id that is already tracked. findKnownTransaction and
    /// removeTransaction also lock on this map.
    /// </summary>
    private readonly ADConcurrentHashMap<BTInfo, AgentBusinessTransaction> registeredBTInfos;

    /// <summary>
    /// Controller id to local registered transaction. Its size, minus the overflow transaction, is
    /// what registeredTransactionsSize reports.
    /// </summary>
    private readonly ADConcurrentHashMap<long?, AgentBusinessTransaction> registeredTransactions;

    /// <summary>
    /// Transactions built from known controller ids whose key had no rule id.
    /// addTransactionToReRegister drains the set on every registration run, under a lock on the set
    /// itself.
    /// </summary>
    private readonly ADHashSet<AgentBusinessTransaction> reRegisteredTransactions;

    // list of BTs that are rejected bt agent due to overflow
    private readonly ADConcurrentHashMap<BTInfo, string> overflowingTransactions;

    // list of blackliste BTs, bts that can't be defined by agent's naming rules
    private readonly ADConcurrentHashMap<BTInfo, string> blacklistedTransactions;

    /// <summary>
    /// Remote transactions waiting for ids. Keys include the remote component id and the component
    /// links. This map throws when its bound is exceeded, and both remote report methods catch that
    /// and fall back to overflow.
    /// </summary>
    private readonly ADConcurrentHashMap<BTInfo, AgentBusinessTransaction>
      remoteUnRegisteredTransactions;

    /// <summary>
    /// Remote registered transactions keyed by id plus component links, so one id reached through
    /// different caller chains gets separate entries.
    /// </summary>
    private readonly ADConcurrentHashMap<RegisteredBTInfo, AgentBusinessTransaction>
      remoteRegisteredTransactions;

    // map of <tx_name, tx_type> -> tx_id
    // this map is being accessed in multiple threads, writes and reads are asynchronous
    // this map is always replaced under lock when updated from Controller synchronous calls
    private volatile ADConcurrentHashMap<BTInfo, ADLong> knownTransactions;

    private readonly IConfigurationChannel configChannel;

    /// <summary>
    /// Current scheduled registration. It is cancelled and replaced whenever the interval or the
    /// mode changes. cancel(false) lets a run that is already executing finish.
    /// </summary>
    private IAgentScheduledFuture btRegistration;

    private readonly IBTLogger btLogger;

    private readonly BTOverflowCounter btOverflowCounter;

    private ExitCallRegistry exitCallRegistry;

    private BackendRegistrationDelegate backendRegistrationDelegate;

    private readonly FederationMetadataRegistrationDelegate metadataRegistrationDelegate;

    /// <summary>
    /// When false, _registerTransactions returns before collecting anything to send.
    /// </summary>
    private bool btDataRequest = true;

    /// <summary>
    /// Volatile because property setters write it and registration runs read it.
    /// </summary>
    private volatile int btRegistrationInterval = DEFAULT_REGISTRATION_INTERVAL;

    private volatile int btRegistrationDelayedInterval = DEFAULT_DELAYED_REGISTRATION_INTERVAL;

    /// <summary>
    /// Counts registration responses that registered nothing while transactions were sent. It is
    /// reset to 0 only when a later registration succeeds while in delayed mode.
    /// </summary>
    private int retryCount;

    private readonly BTRegistrationChannel restRequestHelper;

    /// <summary>
    /// Every registered transaction, local and remote. It is bounded at 2500 and iterated when the
    /// service proxy is enabled.
    /// </summary>
    private readonly IList<AgentBusinessTransaction> allRegisteredTransactions;

    /// <summary>
    /// Chooses which of the two interval setters actually reschedules. Only _registerTransactions
    /// changes it.
    /// </summary>
    private volatile bool delayedRegistrationMode = false;

    /// <summary>
    /// EUM transaction id to a sent flag. False means the id still has to be sent. True means a
    /// registration response came back after it was sent.
    /// </summary>
    private readonly ADConcurrentHashMap<long?, ADBoolean> discoveredEUMTransactions;

    /// <summary>
    /// Set once the default overflow transaction is among the registered ones, so
    /// registeredTransactionsSize can leave it out of the count.
    /// </summary>
    private bool overFlowTxRegistered = false;

    private IEventGenerationService eventService;

    private IMetricHandler metricHandler;

    private IAgentDelegate agentDelegate;

    private BTThresholdCalculator thresholdCalculator;

    private IAgentSchedulerManager schedulerManager;

    /// <summary>
    /// Shared limit used by the transaction-limit checks and as the bound of three maps. It starts
    /// at 50.
    /// </summary>
    private readonly IAgentAtomicInteger maxTransactions = new AgentAtomicIntegerImpl(DEFAULT_MAX_TRANSACTIONS);

    /// <summary>
    /// While true, getRegisteredTransaction consults known transactions even when the agent is at
    /// or over its limit.
    /// </summary>
    private readonly IAgentAtomicBoolean btLockdownInEffect = new AgentAtomicBooleanImpl(false);

    private bool ruleBTMappingReRegister = true;

    private BTConfigUpdateHandler btConfigUpdateHandler;

    private PercentileMethodProperty percentileMethodProperty;

    /// <summary>
    /// Contains all parameters that can be dynamic defined, transaction per minute thresholds and transaction 
    /// latency threshold for business transactions
    /// </summary>
    public BusinessTransactionRegistry(IAgentSchedulerManager schedulerManager,
      IConfigManager configManager,
      IMetricHandler metricHandler,
      IAgentDelegate agentDelegate,
      EventHandler eventService,
      BTLogger btLogger,
      ExitCallRegistry exitCallRegistry,
      BackendRegistrationDelegate backendRegistrationDelegate,
      FederationMetadataRegistrationDelegate metadataRegistrationDelegate,
      BTRegistrationChannel btRegistrationChannel,
      BTOverflowCounter counter,
      BTThresholdCalculator thresholdCalculator,
      BTConfigUpdateHandler btConfigUpdateHandler,
      PercentileMethodProperty percentileMethodProperty)
    {
      this.btLogger = btLogger;
      this.btOverflowCounter = counter;
      this.configChannel = configManager.getIConfigChannel();
      this.eventService = eventService.getEventService();
      this.metricHandler = metricHandler;
      this.agentDelegate = agentDelegate;
      this.thresholdCalculator = thresholdCalculator;
      this.schedulerManager = schedulerManager;
      this.btConfigUpdateHandler = btConfigUpdateHandler;
      this.percentileMethodProperty = percentileMethodProperty;
      // Subscribes this registry to percentile-method and config-property changes, so
      // onPercentileMethodChange and the NodeProperty setters run when settings change.
      this.percentileMethodProperty.addPercentileMethodListener(this);
      configManager.registerConfigPropertyChangeListener(this);
      // The first run fires only after btRegistrationInterval seconds (10 by default), and then
      // repeats with that fixed delay after each run ends.
      btRegistration = schedulerManager.getBtRegistration().scheduleWithFixedDelay(new RegisterTask(this, logger), btRegistrationInterval,
            btRegistrationInterval, AgentTimeUnit.SECONDS);
      this.backendRegistrationDelegate = backendRegistrationDelegate;
      this.metadataRegistrationDelegate = metadataRegistrationDelegate;
      this.restRequestHelper = btRegistrationChannel;
      this.exitCallRegistry = exitCallRegistry;
      // The local maps start with the transaction limit as their bound, which is 50 unless it was
      // already changed. setMaxTransactions later resizes this map, registeredBTInfos and
      // registeredTransactions, but not localPendingTransactions.
      localUnRegisteredTransactions = new BoundedConcurrentHashMap<BTInfo, AgentBusinessTransaction>(
      getTransactionLimit(), "TransactionMonitoringService",
      "BusinessTransactionRegistry-localUnRegisteredTransactions-limit");
      localPendingTransactions = new BoundedConcurrentHashMap<BTInfo, AgentBusinessTransaction>(
      getTransactionLimit(), "TransactionMonitoringService",
      "BusinessTransactionRegistry-localPendingTransactions-limit");
      registeredBTInfos = new BoundedConcurrentHashMap<BTInfo, AgentBusinessTransaction>(
      getTransactionLimit(), "TransactionMonitoringService",
      "BusinessTransactionRegistry-registeredBTInfos-limit");
      registeredTransactions = new BoundedConcurrentHashMap<long?, AgentBusinessTransaction>(
      getTransactionLimit(), "TransactionMonitoringService",
      "BusinessTransactionRegistry-registeredTransactions-limit");
      overflowingTransactions = new BoundedConcurrentHashMap<BTInfo, string>(
      2000, "TransactionMonitoringService",
      "BusinessTransactionRegistry-overflowingTransactions-limit");
      blacklistedTransactions = new BoundedConcurrentHashMap<BTInfo, string>(
      1000, "TransactionMonitoringService",
      "BusinessTransactionRegistry-blacklistedTransactions-limit");
      // Unlike the other maps, a put beyond 500 entries throws here. The catch blocks in the
      // remote report methods look for a BoundsExceededException as the inner exception.
      remoteUnRegisteredTransactions = new BoundedConcurrentHashMap<BTInfo, AgentBusinessTransaction>(
      500, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, "TransactionMonitoringService",
      "BusinessTransactionRegistry-remoteUnRegisteredTransactions-limit");
      remoteRegisteredTransactions = new BoundedConcurrentHashMap<RegisteredBTInfo, AgentBusinessTransaction>(
      2000, "TransactionMonitoringService",
      "BusinessTransactionRegistry-remoteRegisteredTransactions-limit");
      // Only the initial instance. setTransactions replaces the whole map rather than editing it.
      knownTransactions = createNewKnownTransactionsMap();
      allRegisteredTransactions = BoundedCollectionsUtil.createBoundedConcurrentLinkedQueue<AgentBusinessTransaction>(
      2500, "TransactionMonitoringService",
      "BusinessTransactionRegistry-allRegisteredTransactions-limit");
      discoveredEUMTransactions = new BoundedConcurrentHashMap<long?, ADBoolean>(
      500, "TransactionMonitoringService",
      "BusinessTransactionRegistry-discoveredEUMTransactions-limit");
      reRegisteredTransactions = new ADHashSet<AgentBusinessTransaction>();
    }

    /// <summary>
    /// Create a new Bounded map for knownTransaction
    /// method is to create or replace knownTransactions in different places
    /// </summary>
    /// <returns></returns>
    private BoundedConcurrentHashMap<BTInfo, ADLong> createNewKnownTransactionsMap(
    ) {
      // Every knownTransactions map is bounded at 500 entries, whether created at construction or
      // by setTransactions.
      return
        new BoundedConcurrentHashMap<BTInfo, ADLong>(500,
          "TransactionMonitoringService",
          "BusinessTransactionRegistry-knownTransactions-limit");
    }

    /// <summary>
    /// Resets the percentile aggregator of each local registered transaction (those keyed by id in
    /// registeredTransactions), so later values use the new method. Remote registered transactions
    /// are not touched here.
    /// </summary>
    public virtual void onPercentileMethodChange() {
      var iterator = getLocalRegisteredTransactions().valuesIterator();
      while (iterator.hasNext()) {
        var businessTransaction = iterator.next();
        businessTransaction.getPerformanceDataHolder()
        .resetPercentileAggregator();
      }
    }

    /// <summary>
    /// Values of zero or less, including the declared default "0", fall back to 50 and raise an
    /// internal event. Example: 200 sets the limit to 200, while 0 or -5 sets it to 50. In both
    /// cases the three bounded maps are then resized to the resulting limit.
    /// </summary>
    [NodeProperty(key = "max-business-transactions", defaultValue = "0", description = "This sets the maximum transactions that we will identify before overflow")]
    public virtual void setMaxTransactions(int maxTransactions)
    {
      logger.Info($"Max transactions set to {Convert.ToString(maxTransactions)}");
      if (maxTransactions > 0)
      {
        this.maxTransactions.set(maxTransactions);
        logger.Info($"Agent will identify a maximum of [{maxTransactions}] business transactions.");
      }
      else
      {
        this.maxTransactions.set(DEFAULT_MAX_TRANSACTIONS);
        logger.Info($"Invalid Max Business Transaction value set[{maxTransactions}], will identify a max of {DEFAULT_MAX_TRANSACTIONS} txns");
        eventService.getInternalEventGenerator().throwInternalEvent("Invalid Max Business Transaction value set[" + maxTransactions + "]", null);
      }
      if (localUnRegisteredTransactions != null)
      {
        ((IBoundedCollection)localUnRegisteredTransactions).setNewUpperBound(this.maxTransactions.get());
      }

      if (registeredBTInfos != null)
      {
        ((IBoundedCollection)registeredBTInfos).setNewUpperBound(this.maxTransactions.get());
      }

      if (registeredTransactions != null)
      {
        ((IBoundedCollection)registeredTransactions).setNewUpperBound(this.maxTransactions.get());
      }
    }

    /// <summary>
    /// In delayed mode the value is only stored. It takes effect when a successful registration
    /// leaves delayed mode, which calls this setter again with the stored value.
    /// </summary>
    [NodeProperty(key = "bt-registration-interval-in-seconds", defaultValue = DEFAULT_REGISTRATION_INTERVAL, description = "This is the default period of bt registration requests")]
    public virtual void setBtRegistrationInterval(int btRegistrationInterval)
    {
      this.btRegistrationInterval = btRegistrationInterval;
      if (!delayedRegistrationMode && btRegistration != null)
      {
        btRegistration.cancel(false);
        btRegistration = schedulerManager.getBtRegistration().scheduleWithFixedDelay(new RegisterTask(this, logger), btRegistrationInterval,
              btRegistrationInterval, AgentTimeUnit.SECONDS);
        logger.Info($"Rescheduling BT Registration scheduler to execute every [{btRegistrationInterval}] seconds");
      }
    }

    /// <summary>
    /// Mirror of setBtRegistrationInterval: it reschedules only while delayed mode is active and
    /// otherwise just stores the value for the next switch into delayed mode.
    /// </summary>
    [NodeProperty(key = "bt-registration-delayed-interval-in-seconds", defaultValue = DEFAULT_DELAYED_REGISTRATION_INTERVAL, description = "This is the delayed registration interval. When delayed, we will wait a while before registering BTs")]
    public virtual void setBtRegistrationDelayedInterval(int btRegistrationDelayedInterval)
    {
      this.btRegistrationDelayedInterval = btRegistrationDelayedInterval;
      if (delayedRegistrationMode && btRegistration != null)
      {
        btRegistration.cancel(false);
        btRegistration = schedulerManager.getBtRegistration().scheduleWithFixedDelay(new RegisterTask(this, logger), btRegistrationDelayedInterval,
              btRegistrationDelayedInterval, AgentTimeUnit.SECONDS);
        logger.Info(
          $"Rescheduling BT Delayed Registration scheduler to execute every [{btRegistrationDelayedInterval}] seconds");
      }
    }

    /// <summary>
    /// When false, findKnownTransaction marks nothing for re-registration and
    /// addTransactionToReRegister returns at once.
    /// </summary>
    [NodeProperty(key = "rule-bt-mapping-re-register", defaultValue = true, description = "Allow BTs to re-register for the purpose of providing rule bt mapping to controller")]
    public virtual void setRuleBTMappingReRegister(bool ruleBTMappingReRegister)
    {
      this.ruleBTMappingReRegister = ruleBTMappingReRegister;
      logger.Info($"Rule-BT mapping re-register property set to: {ruleBTMappingReRegister}");
    }

    /// <summary>
    /// shutdown bt registration and bt process
    /// </summary>
    /// <param name="interrupt"></param>
    public virtual void shutdown(bool interrupt)
    {
      btRegistration.cancel(interrupt);
      schedulerManager.getBtRegistration().shutdownNow();
    }

    /// <summary>
    /// Empties every registry map and resets the overflow flag, then hot-disables the dependent
    /// delegates. knownTransactions is cleared in place here rather than replaced. The registration
    /// schedule itself is left running.
    /// </summary>
    public override void onTransactionMonitorHotDisable() {

      this.overFlowTxRegistered = false;

      registeredBTInfos.clear();
      registeredTransactions.clear();

      reRegisteredTransactions.clear();
      remoteRegisteredTransactions.clear();

      localUnRegisteredTransactions.clear();
      localPendingTransactions.clear();
      remoteUnRegisteredTransactions.clear();

      exitCallRegistry.hotDisable();

      knownTransactions.clear();
      logger.Debug( "Known business transactions cleared" );

      allRegisteredTransactions.Clear();
      overflowingTransactions.clear();
      blacklistedTransactions.clear();
      discoveredEUMTransactions.clear();
      restRequestHelper.hotDisable();

      if ( metadataRegistrationDelegate != null)
        metadataRegistrationDelegate.hotDisable();
      if (btConfigUpdateHandler != null)
        btConfigUpdateHandler.clearBTConfigs();
    }

    /// <summary>
    /// Replaces the performance data holder of every registered transaction with a new one created
    /// for its id, so aggregation restarts on freshly built aggregators.
    /// </summary>
    public override void onTransactionMonitorServiceProxyEnable() {
      // reset aggregators due to agent proxy is connected late ( after permanent BT's).
      foreach(AgentBusinessTransaction allRegisteredTransaction in allRegisteredTransactions) {
        if (logger.IsDebugEnabled) {
          logger.Debug($"Resetting BTPerformanceDataHolder for transaction: {allRegisteredTransaction.getDisplayName()}");
        }
        allRegisteredTransaction.setPerformanceDataHolder(agentDelegate.createBTPerfDataHolder(metricHandler.getAggregatorFactory(), allRegisteredTransaction.getId(), configChannel, percentileMethodProperty));
      }
    }

    public override void onTransactionMonitorHotEnable() {
      restRequestHelper.hotEnable();
    }

    /// <summary>
    /// Returns the current map reference. Because setTransactions swaps the reference, a caller
    /// that keeps the result can end up holding a superseded map.
    /// </summary>
    public override ADConcurrentHashMap<BTInfo, ADLong> getKnownTransactions() {
      return knownTransactions;
    }

    /// <summary>
    /// Returns the live queue itself, so callers see later additions and removals.
    /// </summary>
    public override IList<AgentBusinessTransaction> getAllBusinessTransactions()
    {
      return allRegisteredTransactions;
    }

    public override ADConcurrentHashMap<RegisteredBTInfo, AgentBusinessTransaction> getRemoteRegisteredTransactions()
    {
      return remoteRegisteredTransactions;
    }

    public override ADConcurrentHashMap<long?, AgentBusinessTransaction> getLocalRegisteredTransactions()
    {
      return registeredTransactions;
    }

    /// <summary>
    /// Gets the Registered Transaction based on the URI
    /// </summary>
    /// <param name="name"></param>
    /// <param name="entryPointType"></param>
    public override AgentBusinessTransaction getRegisteredTransaction(string name, string entryPointType, DiscoveryNamingConfig namingConfig)
    {
      var btInfo = new BTInfo(name, entryPointType, configChannel.getComponentID());
      var businessTransaction = registeredBTInfos.get(btInfo);
      if (logger.IsDebugEnabled) {
        logger.Debug($"Found registered bt:{businessTransaction} for {name} {entryPointType}");
      }
      if (businessTransaction == null)
      {
        if (btLockdownInEffect.get() || isTransactionUnderLimit())
        {
          //If the request has been processed by bt on the otherside and is present the knownTransactions, build the agent side metric.
          businessTransaction = findKnownTransaction(name, entryPointType, namingConfig, btInfo);
        }
      }

      return businessTransaction;
    }

    /// <summary>
    /// Checks controller-known ids first, then local registered transactions, and returns null if
    /// neither has the key.
    /// </summary>
    public override long? findTransactionIDIfExists(string name, string entryPointType)
    {
      var btInfo = new BTInfo(name, entryPointType, configChannel.getComponentID());
      var id = knownTransactions.get(btInfo);
      if (id != null)
      {
        return id.get();
      }

      var result = registeredBTInfos.get(btInfo);
      if (result != null)
      {
        return result.getId();
      }

      return null;
    }

    /// <summary>
    /// Finds the known transactions
    /// </summary>
    /// <param name="name"></param>
    /// <param name="entryPointType"></param>
    public override AgentBusinessTransaction findKnownTransaction(string name, string entryPointType,
      DiscoveryNamingConfig namingConfig, BTInfo info)
    {
      AgentBusinessTransaction businessTransaction = null;
      if (info == null)
      {
        // Callers such as reportOverflowBT pass a null info, so the key is built here with this
        // agent's component id.
        info = new BTInfo(name, entryPointType, configChannel.getComponentID());
      }

      // need to have a synchronized block here to avoid a potential race
      // condition on knownTransactions as defined in BUG54911
      // the race condition is the window where the method has fetched
      // knownTransactions and sets it back. Traffic in that window may
      // cause the new values to get erased.
      lock (registeredBTInfos)
      {
        var id = knownTransactions.get(info);
        if (id != null) {
          logger.Info($"Found pre-registered business transaction: {id} for {info}");
          businessTransaction = registeredBTInfos.get(info);
          if (businessTransaction == null) {
            if (AgentDebugEventSender.hasTransactionEventListeners)
            {
              AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_discovery", name, entryPointType, false, id.get().Value));
            }
            var matchCriteria = new MatchCriteria();
            matchCriteria.setNamingConfig(namingConfig);
            // The new transaction always takes this agent's component id and the id from
            // knownTransactions. Its counters are registered for that id before it is published.
            businessTransaction = new AgentBusinessTransaction(
                configChannel.getComponentID(), entryPointType, name, matchCriteria,
                agentDelegate.createBTPerfDataHolder(metricHandler.getAggregatorFactory(), configChannel, percentileMethodProperty));
            businessTransaction.setId(id.get().Value);
            businessTransaction.getPerformanceDataHolder().registerBTCounters(id.get().Value);

            // Update the BT from cached config
            btConfigUpdateHandler.updateBtFromCachedConfig(businessTransaction, id.get().Value);

            // putIfAbsent by id: if another key already registered this id, that earlier
            // transaction is the one used from here on.
            var putBusinessTransaction = registeredTransactions.putIfAbsent(id.get(), businessTransaction);
            btLogger.logBtIdentified(name, entryPointType, false);

            //Replace BT so it can re-register and provide rule BT mapping to controller
            if (ruleBTMappingReRegister && !businessTransaction.isOverflowTransaction()
                                        && !businessTransaction.isReRegister() && !ruleIDPresent(info))
            {
              logger.Info($"Marking BT re-register to add rule-BTMapping {businessTransaction}");
              reRegisteredTransactions.add(businessTransaction);
              businessTransaction.markReRegistered(true);
            }

            // If we lost the race in adding this bt, then pick up the one that we won with.
            if (putBusinessTransaction != null)
            {
              businessTransaction = putBusinessTransaction;
            }
            // A second putIfAbsent, by key, settles races on the same name and type. Only the
            // caller whose put succeeds for the default overflow name sets overFlowTxRegistered.
            var putInfoBusinessTransaction = registeredBTInfos.putIfAbsent(info, businessTransaction);
            if (putInfoBusinessTransaction != null)
            {
              businessTransaction = putInfoBusinessTransaction;
            }
            else if (info.getInternalName().Equals("_ALVIREL_DEFAULT_TX_"))
            {
              this.overFlowTxRegistered = true;
            }

            allRegisteredTransactions.Add(businessTransaction);

            agentDelegate.notifyTxInfoChange();
          }
        }

        if (logger.IsDebugEnabled) {
          logger.Debug($"bt from controller converted:{businessTransaction} for {name} {entryPointType}");
        }
      }

      return businessTransaction;
    }

    /// <summary>
    /// The scan is needed because setTransactions attaches rule ids to the key objects stored in
    /// knownTransactions, while a key built by a caller may not carry one. It returns whether the
    /// first equal stored key has a rule id.
    /// </summary>
    private bool ruleIDPresent(BTInfo info) {
      if (info.getRuleId() != null) {
        return true;
      }

      if (knownTransactions == null || knownTransactions.isEmpty())
      {
        return false;
      }
      else
      {
        var keyset = knownTransactions.Keys;
        foreach (var btInfo in keyset)
        {
          if (btInfo.Equals(info))
            return btInfo.getRuleId() != null;
        }
      }

      return false;
    }

    public override AgentBusinessTransaction getRemoteRegistereredTransaction(long id, IList<ComponentLink> componentLinks)
    {
      return remoteRegisteredTransactions.get(new RegisteredBTInfo(id, componentLinks));
    }

    /// <summary>
    /// This is a synchronous call
    /// This method is used to exclude transaction
    /// </summary>
    /// <param name="transactionName"></param>
    /// <param name="entryType"></param>
    public override void removeTransaction(string transactionName, string entryType)
    {
      BTInfo info = new BTInfo(transactionName, entryType, configChannel.getComponentID());
      var result = registeredBTInfos.get(info);
      lock (registeredBTInfos)
      {
        if (result != null) {
          logger.Info($"removing excluded business transaction [{info}]");
          registeredBTInfos.remove(info);
          registeredTransactions.remove(result.getId());
          btConfigUpdateHandler.removeBTConfigs(result.getId());
          allRegisteredTransactions.Remove(result);
          result.getPerformanceDataHolder().unregisterAggregators();
        }
        //clean it from overall list
        knownTransactions.remove(info);
      }

      // clear the overflow list
      overflowingTransactions.clear();
    }

    /// <summary>
    /// Non-pending discovery: the created transaction goes straight into
    /// localUnRegisteredTransactions and is sent on the next registration run.
    /// </summary>
    public override AgentBusinessTransaction reportDiscoveredTransaction(string transactionName, DiscoveryNamingConfig discoveryConfig, string entryType, BusinessTransactionType? businessTransactionType, long componentID)
    {
      return _reportDiscoveredTransaction(false, transactionName, discoveryConfig, entryType, businessTransactionType, componentID);
    }

    /// <summary>
    /// Pending discovery: the transaction waits in localPendingTransactions until validatePendingBt
    /// or filterPendingBt decides its fate.
    /// </summary>
    public override AgentBusinessTransaction reportPendingDiscoveredTransaction(string transactionName, DiscoveryNamingConfig discoveryConfig, string entryType, BusinessTransactionType? businessTransactionType, long componentID)
    {
      return _reportDiscoveredTransaction(true, transactionName, discoveryConfig, entryType, businessTransactionType, componentID);
    }

    /// <summary>
    /// This is called from agents
    /// This method creates a new discovered BT
    /// </summary>
    /// <param name="isPendingBt">indicate if this request came from a pending BT list</param>
    /// <param name="transactionName"></param>
    /// <param name="discoveryConfig"></param>
    /// <param name="entryType"></param>
    private AgentBusinessTransaction _reportDiscoveredTransaction(bool isPendingBt, string transactionName, DiscoveryNamingConfig discoveryConfig, string entryType, BusinessTransactionType? businessTransactionType, long componentID)
    {
      // transaction name is null
      if (isEmpty(transactionName))
      {
        if (logger.IsDebugEnabled)
        {
          logger.Debug(new Exception(), $"Transaction Name is empty for {discoveryConfig}, type {entryType}");
        }
        return null;
      }

      MatchCriteria matchCriteria = new MatchCriteria();
      matchCriteria.setNamingConfig(discoveryConfig);

      var btInfo = new BTInfo(transactionName, entryType, componentID);

      if (isOverflowingTransaction(btInfo))
      {
        return reportOverflowBT(transactionName, isPendingBt, businessTransactionType);
      }
      else
      {
        return _getLocalBt(isPendingBt, btInfo, matchCriteria, entryType, transactionName, componentID);
      }

    }

    /// <summary>
    /// Double-checked get-or-create under a lock on the chosen map, so concurrent reports of one
    /// key share a single instance. The transaction has no id until a registration response assigns
    /// one.
    /// </summary>
    private AgentBusinessTransaction _getLocalBt(bool isPendingBt, BTInfo btInfo, MatchCriteria matchCriteria, string entryType, string transactionName, long componentID)
    {
      var targetMap = isPendingBt ? localPendingTransactions : localUnRegisteredTransactions;

      var result = targetMap.get(btInfo);
      if (result == null) {
        lock (targetMap)
        {
          result = targetMap.get(btInfo);
          if (result == null)
          {
            result = new AgentBusinessTransaction(
              componentID, entryType, transactionName,
              matchCriteria,
              agentDelegate.createBTPerfDataHolder(metricHandler.getAggregatorFactory(), configChannel, percentileMethodProperty));
            targetMap.put(btInfo, result);

            if (AgentDebugEventSender.hasTransactionEventListeners)
            {
              AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_discovery", transactionName, entryType, false));
            }
          }
        }
      }

      return result;
    }

    public override void validatePendingBt(BTInfo btInfo)
    {
      validateOrFilterPendingBt(btInfo, true);
    }

    public override void filterPendingBt(BTInfo btInfo)
    {
      validateOrFilterPendingBt(btInfo, false);
    }

    /// <summary>
    /// Removes the entry under the pending map's lock, then, when validating, re-adds it to the
    /// unregistered map under that map's lock. The two locks are never held together. A key that is
    /// not pending does nothing.
    /// </summary>
    private void validateOrFilterPendingBt(BTInfo btInfo, bool validate)
    {
      AgentBusinessTransaction businessTransaction;
      lock (localPendingTransactions)
      {
        businessTransaction = localPendingTransactions.get(btInfo);
        if (businessTransaction != null)
          localPendingTransactions.remove(btInfo);
      }

      if (validate && businessTransaction != null)
      {
        lock (localUnRegisteredTransactions)
        {
          localUnRegisteredTransactions.put(btInfo, businessTransaction);
        }
      }
    }

    /// <summary>
    /// This is used by the agentside, not the bt monitoring agents
    /// This creates a custom(manually instrumented) BT on the agent side
    /// </summary>
    public override AgentBusinessTransaction reportCustomTransaction(string transactionName, string entryType, BusinessTransactionType? businessTransactionType, long componentID)
    {
      // Transaction name is null
      if (isEmpty(transactionName))
      {
        if (logger.IsDebugEnabled)
        {
          logger.Debug(new Exception(), "Transaction Name is empty");
        }

        return null;
      }

      MatchCriteria matchCriteria = new MatchCriteria();
      matchCriteria.setMatchRule(new CustomMatchPointDefinition(transactionName));

      var btInfo = new BTInfo(transactionName, entryType, componentID);

      if (isOverflowingTransaction(btInfo))
      {
        return reportOverflowBT(transactionName, false, businessTransactionType);
      }
      else
      {

        var businessTransaction = localUnRegisteredTransactions.get(btInfo);
        if (businessTransaction == null) {
          lock (localUnRegisteredTransactions)
          {
            businessTransaction = localUnRegisteredTransactions.get(btInfo);
            if (businessTransaction == null)
            {
              BTPerformanceDataHolder performanceDataHolder =
                agentDelegate.createBTPerfDataHolder(metricHandler.getAggregatorFactory(), configChannel, percentileMethodProperty);
              businessTransaction = new AgentBusinessTransaction(
                componentID, entryType, transactionName, matchCriteria,
                performanceDataHolder);
              localUnRegisteredTransactions.put(btInfo, businessTransaction);

              if (AgentDebugEventSender.hasTransactionEventListeners)
              {
                AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_discovery", transactionName, entryType, false));
              }
            }
          }
        }

        return businessTransaction;
      }
    }

    /// <summary>
    /// This is used by Controller
    /// This method will check if the transaction is an overflow transaction or not
    /// </summary>
    protected internal virtual bool isOverflowingTransaction(BTInfo btInfo)
    {
      // The overflow transaction itself is never treated as overflowing. reportOverflowBT reports
      // "_ALVIREL_DEFAULT_TX_" through the normal discovery path, which calls back here. Without
      // this exemption that path would lead back into reportOverflowBT.
      if (!btInfo.getInternalName().Equals("_ALVIREL_DEFAULT_TX_"))
      {
        bool overFlow = overflowingTransactions.containsKey(btInfo);
        bool blackListed = blacklistedTransactions.containsKey(btInfo);
        if (overFlow || blackListed)
        {
          if (logger.IsDebugEnabled)
          {
            if (overFlow)
              logger.Debug($"Overflow: {btInfo.getInternalName()}/{btInfo.getType()} is marked as default transaction. ");
            else
              logger.Debug($"Blacklisted: {btInfo.getInternalName()}/{btInfo.getType()} is marked as default transaction. ");
          }
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// This is called by Controller
    /// This method will create remote BT requests from urlmappings
    /// </summary>
    public override AgentBusinessTransaction reportRemoteCustomTransaction(string transactionName, string entryType, long remoteCompID, IList<ComponentLink> componentLinks)
    {
      // Transaction name is null
      if (isEmpty(transactionName))
      {
        if (logger.IsDebugEnabled)
        {
          logger.Debug(new Exception(), "Transaction Name is empty");
        }

        return null;
      }

      MatchCriteria matchCriteria = new MatchCriteria();
      matchCriteria.setMatchRule(new CustomMatchPointDefinition(transactionName));

      var info = new BTInfo(transactionName, entryType, remoteCompID, componentLinks);

      var businessTransaction = remoteUnRegisteredTransactions.get(info);
      if (businessTransaction == null) {
        lock (remoteUnRegisteredTransactions)
        {
          businessTransaction = remoteUnRegisteredTransactions.get(info);
          if (businessTransaction == null)
          {
            businessTransaction = new AgentBusinessTransaction(
              remoteCompID, entryType, transactionName, matchCriteria,
              agentDelegate.createBTPerfDataHolder(metricHandler.getAggregatorFactory(), configChannel, percentileMethodProperty));
            try
            {
              remoteUnRegisteredTransactions.put(info, businessTransaction);
            }
            catch (Exception e)
            {
              // we don't want to break the agent with a NPE - instead let's check if the exception is what we expect and return the default transaction
              if (e.InnerException is BoundsExceededException) {
                // The overflow report updates the overflow count and makes sure the default
                // transaction exists. What is returned, though, is the newly built remote
                // transaction, which is not in any map and is marked not to propagate.
                reportOverflowBT(transactionName, false, null);
                businessTransaction.setDoNotPropagate(true);
                return businessTransaction;
              }
              throw e;
            }

            if (AgentDebugEventSender.hasTransactionEventListeners)
            {
              AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_remote_discovery", transactionName, entryType, false));
            }
          }
        }
      }

      return businessTransaction;
    }

    /// <summary>
    /// This is used by agents
    /// When remote agent call to us, we don't need any componentLinks, just make sure it can store in remoteUnRegisteredTransactions
    /// This method is used for thread tx
    /// </summary>
    public override AgentBusinessTransaction reportRemoteDiscoveredTransaction(string transactionName,
      DiscoveryNamingConfig discoveryConfig, string entryType, long remoteCompID, IList<ComponentLink> componentLinks)
    {
      // transaction name is null
      if (isEmpty(transactionName))
      {
        if (logger.IsDebugEnabled)
        {
          logger.Debug(new Exception(), $"Transaction Name is empty for {discoveryConfig}, type {entryType}");
        }
        return null;
      }

      MatchCriteria matchCriteria = new MatchCriteria();
      matchCriteria.setNamingConfig(discoveryConfig);
      
      var btInfo = new BTInfo(transactionName, entryType, remoteCompID, componentLinks);

      var businessTransaction = remoteUnRegisteredTransactions.get(btInfo);

      if (businessTransaction == null)
      {
        lock (remoteUnRegisteredTransactions)
        {
          businessTransaction = remoteUnRegisteredTransactions.get(btInfo);
          if (businessTransaction == null)
          {
            businessTransaction = new AgentBusinessTransaction(
              remoteCompID, entryType, transactionName,
              matchCriteria,
              agentDelegate.createBTPerfDataHolder(metricHandler.getAggregatorFactory(), configChannel, percentileMethodProperty));

            try
            {
              remoteUnRegisteredTransactions.put(btInfo, businessTransaction);
            }
            catch (Exception e)
            {
              // we don't want to break the agent with a NPE - instead let's check if the exception is what we expect and return the default transaction
              if (e.InnerException is BoundsExceededException)
              {
                // Here the default overflow transaction itself is returned and marked not to
                // propagate, replacing the remote transaction that could not be stored.
                businessTransaction = reportOverflowBT(transactionName, false, null);
                businessTransaction.setDoNotPropagate(true);
                return businessTransaction;
              }
              throw e;
            }

            if (AgentDebugEventSender.hasTransactionEventListeners)
            {
              AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_remote_discovery", transactionName, entryType, false));
            }
          }
        }
      }

      return businessTransaction;
    }

    /// <summary>
    /// Returns null when the key is already present, which tells the caller to use the stored
    /// transaction. Only a successful insert adds to allRegisteredTransactions, applies cached
    /// config and fires the debug event.
    /// </summary>
    private AgentBusinessTransaction _reportRemoteRegisteredTransaction(AgentBusinessTransaction businessTransaction,
      RegisteredBTInfo rbtInfo)
    {
      var key = new RegisteredBTInfo(rbtInfo);
      lock (remoteRegisteredTransactions)
      {
        if (remoteRegisteredTransactions.get(key) != null) {
          return null;
        }

        remoteRegisteredTransactions.put(key, businessTransaction);
      }
      allRegisteredTransactions.Add(businessTransaction);

      // Update the BT from cached config
      btConfigUpdateHandler.updateBtFromCachedConfig(businessTransaction, businessTransaction.getId());

      if (AgentDebugEventSender.hasTransactionEventListeners)
      {
        AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_remote_discovery", businessTransaction.getInternalName(), businessTransaction.getEntryPointType(), false, businessTransaction.getId()));
      }

      return businessTransaction;
    }

    /// <summary>
    /// Makes sure the default overflow transaction exists and returns it, counting each redirected
    /// name first. Once the counter is past its limits, the name is replaced by a fixed label and
    /// the type by the agent's overflow type. A null type also falls back to that overflow type.
    /// </summary>
    public override AgentBusinessTransaction reportOverflowBT(string btName, bool isPendingBT, BusinessTransactionType? type)
    {
      BusinessTransactionType? btType = type;
      if (!btOverflowCounter.isWithinBTOverflowLimits()) {
        btName = "Overflow Limit Reached";
        btType = agentDelegate.getOverflowBTType();
      }
      if (btType == null)
      {
        btType = agentDelegate.getOverflowBTType();
      }

      btOverflowCounter.incrementBTOverflowCount(btName, btType);
      string entryPointType = agentDelegate.getOverflowEntryPointType();

      // This lookup applies the limit check, but the findKnownTransaction call below does not. So
      // a default transaction known to the controller is still found when the agent is at its
      // limit.
      var businessTransaction = getRegisteredTransaction("_ALVIREL_DEFAULT_TX_", entryPointType, null);
      if (businessTransaction == null)
      {
        //If a BT was previously made overflow, a corresponding agent side overflow BT may not be existing. Searching for one here.
        businessTransaction = findKnownTransaction("_ALVIREL_DEFAULT_TX_", entryPointType, null, null);
        if (businessTransaction == null)
        {
          if (isPendingBT)
          {
            // Falls back to ordinary discovery, which isOverflowingTransaction lets through for
            // the default name. The new transaction is registered on a later run.
            businessTransaction = reportPendingDiscoveredTransaction("_ALVIREL_DEFAULT_TX_", null, entryPointType, btType, configChannel.getComponentID());
          }
          else
          {
            businessTransaction = reportDiscoveredTransaction("_ALVIREL_DEFAULT_TX_", null, entryPointType, btType, configChannel.getComponentID());
          }
        }
      }
      return businessTransaction;
    }


    /// <summary>
    /// This method gets a registered remote BT based on the id/remote component/component link
    /// Or it will create a new remote business transaction
    /// </summary>
    public override AgentBusinessTransaction reportRemoteRegisteredTransaction(long id, IList<ComponentLink> componentLinks)
    {
      RegisteredBTInfo info = new RegisteredBTInfo(id, componentLinks);

      AgentBusinessTransaction businessTransaction = remoteRegisteredTransactions.get(info);
      if (businessTransaction == null) {
        // Since it doesn't have the id, initiate with dummy one, it will be reset later (in _setTransactionIDs())
        businessTransaction = new AgentBusinessTransaction(id, agentDelegate.createBTPerfDataHolder(metricHandler.getAggregatorFactory(), id, configChannel, percentileMethodProperty));
        var result = _reportRemoteRegisteredTransaction(businessTransaction, info);
        if (result != null) {
          result.setCallerChain(componentLinks);
          result.getPerformanceDataHolder().initAggregators(componentLinks);
          thresholdCalculator.calculateThresholds(result);
          return result;
        }
        return remoteRegisteredTransactions.get(info);
      }

      return businessTransaction;
    }

    /// <summary>
    /// Only the first report of an id stores the unsent flag. Ids already known, sent or not, are
    /// ignored.
    /// </summary>
    public override void reportEUMCanEnabled(long id)
    {
      if (discoveredEUMTransactions.containsKey(id))
      {
        return;
      }
      // if mapping doesn't change for this agent, store can ready for send
      discoveredEUMTransactions.putIfAbsent(id, new ADBoolean(false));
    }

    public override ExitCallRegistry getExitCallRegistry()
    {
      return exitCallRegistry;
    }

    public override BackendRegistrationDelegate getBackendRegistrationDelegate() {
      return backendRegistrationDelegate;
    }

    public override FederationMetadataRegistrationDelegate getMetadataRegistrationDelegate() {
      return metadataRegistrationDelegate;
    }

    /// <summary>
    /// Exceptions from the registration run are logged at warn and not passed to the caller.
    /// </summary>
    public override void registerTransactions()
    {
      try
      {
        _registerTransactions();
      }
      catch (Exception e)
      {
        // shouldn't need to catch this but just do it for safety for now
        logger.Warn(e, "Error in registering transaction with controller in sync api");
      }
    }

    /// <summary>
    /// Everytime when this method is invoked, the agent requests controller to register BTs
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    private void _registerTransactions()
    {
      if (!configChannel.isControllerCommunicationActive())
      {
        logger.Debug("config channel is not initialized");
        return;
      }
      if (!btDataRequest)
      {
        if (logger.IsDebugEnabled) {
          logger.Debug("BT Data Request to controller is disabled");
        }
        return;
      }

      // Each run resends every transaction still unregistered, local and remote, as a DTO, plus
      // any marked for re-registration.
      IList<BusinessTransaction> transactionsToRegister = new List<BusinessTransaction>();

      ADIterator<AgentBusinessTransaction> trtIterator = localUnRegisteredTransactions.valuesIterator();

      while (trtIterator.hasNext())
      {
        AgentBusinessTransaction businessTransaction = trtIterator.next();
        transactionsToRegister.Add(businessTransaction.toDTO());
      }

      ADIterator<AgentBusinessTransaction> rtrtIterator = remoteUnRegisteredTransactions.valuesIterator();

      while (rtrtIterator.hasNext())
      {
        AgentBusinessTransaction businessTransaction = rtrtIterator.next();
        transactionsToRegister.Add(businessTransaction.toDTO());
      }

      addTransactionToReRegister(transactionsToRegister);

      long[] eumCanEnableArray = getEUMTransactionsToEnable();

      // skip registration if we don't have anything new to send
      if (isNoMoreTransactionToRegister(transactionsToRegister, eumCanEnableArray))
      {
        if (logger.IsTraceEnabled) {
          logger.Trace("No Transactions, exits, self resolutions or eum transactions to register");
        }
        return;
      }

      try
      {
        BTRegistrationResponseObject response = restRequestHelper.registerWithController(
          transactionsToRegister, eumCanEnableArray);

        // Returning here leaves the EUM ids flagged as unsent, so they are sent again on the next
        // run.
        if (response == null)
        {
          // handled in restRequestHelper, if response is null, there is no response body
          return;
        }

        // mark the discovered Transactions
        foreach (long newId in eumCanEnableArray)
        {
          discoveredEUMTransactions.put(newId, new ADBoolean(true));
        }

        // Transaction results are processed only when transactions were sent. Backend and metadata
        // responses below are processed either way.
        if (transactionsToRegister.Count != 0)
        {
          ICollection<BusinessTransaction> unregistered = response.getUnregisteredTransactions();
          // The overflow marks are replaced by the latest unregistered list, or lifted entirely
          // when the controller reports none.
          if (unregistered != null && unregistered.Count > 0)
          {
            addToOverflowingTransactions(unregistered);
          }
          else
          {
            overflowingTransactions.clear();
          }

          ICollection<BusinessTransaction> invalidList = response.getInvalidTransactions();
          if (invalidList != null && invalidList.Count > 0)
          {
            _blacklistTransactions(invalidList);
          }

          ICollection<BusinessTransaction> registeredTransactions = response.getRegisteredTransactions();
          if (registeredTransactions != null && registeredTransactions.Count > 0)
          {
            // get mapping information
            ADMap<BTInfo, AgentBusinessTransaction> regTransactions = createBTMap(registeredTransactions, false);
            ADMap<BTInfo, AgentBusinessTransaction> transReqMap = createBTMap(transactionsToRegister, true);
            IList<string> newlyRegTrans = _setTransactionIDs(regTransactions, transReqMap);
            btLogger.clearRegisteredNames(newlyRegTrans);
            // The first successful registration in delayed mode restores the normal schedule and
            // resets the retry count.
            if (delayedRegistrationMode)
            {
              // reset the delayed flag and set the interval back to normal
              delayedRegistrationMode = false;
              retryCount = 0;
              setBtRegistrationInterval(btRegistrationInterval);
            }
          } else {
            // Example with MAX_RETRIES 10: responses one to nine that report unregistered
            // transactions only log. The tenth switches to delayed mode. A response with neither
            // registered nor unregistered transactions switches at once, because overflow is
            // false. The & evaluates both operands.
            retryCount++;

            bool overflow = response.getUnregisteredTransactions() != null &&
                            response.getUnregisteredTransactions().Count > 0;

            // Controller is full.
            if (retryCount < MAX_RETRIES & overflow)
            {
              logger.Info("Registered Transactions list in BT registration response is empty, controller may have reached maximum Business Transaction Limit. You may exclude Business Transactions in BT Dashboard to allow new BTs to register");
            } // if we've hit max retries for checking 'controller full' we'll go into delayed registration mode
            else if (!delayedRegistrationMode)
            {
              btRegistration.cancel(false);
              logger.Info(
                $"Maximum retry limit reached, changing BT registration frequency to [{btRegistrationDelayedInterval}] seconds");
              btRegistration = schedulerManager.getBtRegistration().scheduleWithFixedDelay(new RegisterTask(this, logger), btRegistrationDelayedInterval,
                    btRegistrationDelayedInterval, AgentTimeUnit.SECONDS);
              delayedRegistrationMode = true;
            }
          }

          // for notification of BT updates for Tier updates
          agentDelegate.notifyTxInfoChange();
        }

        // process backend response
        backendRegistrationDelegate.processResponse(response);

        // process metadata response
        if (metadataRegistrationDelegate != null)
          metadataRegistrationDelegate.processResponse(response);

      }
      catch (Exception e)
      {
        logger.Warn(e, "Could not register transactions");
      }
    }

    /// <summary>
    /// Adds the marked transactions that have a rule id and are not already in the request, judged
    /// by DTO equality. The set is then cleared whatever the outcome, so each marking leads to at
    /// most one re-registration attempt.
    /// </summary>
    private void addTransactionToReRegister(IList<BusinessTransaction> transactionsToRegister)
    {
      if (!ruleBTMappingReRegister || reRegisteredTransactions == null || reRegisteredTransactions.isEmpty())
      {
        return;
      }
      lock (reRegisteredTransactions)
      {
        foreach (AgentBusinessTransaction abt in reRegisteredTransactions)
        {
          BusinessTransaction bt = abt.toDTO();
          if (transactionsToRegister.Contains(bt))
          {
            logger.Info($"BT already added to transactionsToRegister {abt}");
          }
          else if (abt.ruleIdPresent())
          {
            transactionsToRegister.Add(bt);
            logger.Info($"Rule Id present, added to transactionsToRegister {abt}");
          }
          else
          {
            logger.Info($"Rule Id not present. won't attempt re-register {abt}");
          }
        }
        reRegisteredTransactions.clear();
      }
    }

    /// <summary>
    /// True only when all four sources are empty. Example: no transactions and no backends, but one
    /// EUM id, gives false, so the request is sent.
    /// </summary>
    private bool isNoMoreTransactionToRegister(IList<BusinessTransaction> transactionsToRegister, long[] eumCanEnableArray)
    {
      bool noMoreExitCalls = !exitCallRegistry.hasBackendsToRegister()
                            && exitCallRegistry.getPendingSelfBackendResolutions().Count == 0
                            && exitCallRegistry.getPendingSelfFederatedBackendResolutions().Count == 0;
      bool noMoreEum = eumCanEnableArray.Length == 0;
      bool noMoreMetadata = metadataRegistrationDelegate == null || !metadataRegistrationDelegate.hasUnregisteredItems();
      
      return transactionsToRegister.Count == 0 
        & noMoreExitCalls
        & noMoreEum
        & noMoreMetadata;
    }

    /// <summary>
    /// Blacklisted keys use the component id from the controller's DTO. Their data is purged and
    /// they are dropped from the unregistered maps, so later reports go to the default overflow
    /// transaction.
    /// </summary>
    private void _blacklistTransactions(ICollection<BusinessTransaction> invalidTransactions)
    {
      foreach (BusinessTransaction businessTransaction in invalidTransactions)
      {
        logger.Info($"Invalid transaction: {businessTransaction.getInternalName()} {businessTransaction.getEntryPointTypeString()}");
        var btInfo = new BTInfo(businessTransaction.getInternalName(), businessTransaction.getEntryPointTypeString(), businessTransaction.getComponentId());
        blacklistedTransactions.put(btInfo, "");
        purgeAggregators(btInfo);
      }
    }

    /// <summary>
    /// this method is for other components to get the blacklisted transaction information
    /// </summary>
    /// <returns></returns>
    public override ICollection<BTInfo> getBlackListedTransactions()
    {
      return blacklistedTransactions.getAllKeys();
    }

    /// <summary>
    /// Tells the BT registry that it should remove blacklisted transactions from its list
    /// This will result in that BT being tried again for identification
    /// </summary>
    public override void clearBlackListedTransactions()
    {
      blacklistedTransactions.clear();
    }

    /// <summary>
    /// Clears first, so only the transactions in the latest response are treated as overflowing.
    /// </summary>
    protected internal virtual void addToOverflowingTransactions(ICollection<BusinessTransaction> list)
    {
      overflowingTransactions.clear();
      foreach (BusinessTransaction businessTransaction in list)
      {
        logger.Info($"overflow transaction: {businessTransaction.getInternalName()} {businessTransaction.getEntryPointTypeString()}");
        var btInfo = new BTInfo(businessTransaction.getInternalName(), businessTransaction.getEntryPointTypeString(), businessTransaction.getComponentId());
        overflowingTransactions.put(btInfo, "");
        purgeAggregators(btInfo);
      }
    }

    // Remove overflow data collected so far.
    private void purgeAggregators(BTInfo info)
    {
      AgentBusinessTransaction result;
      result = localUnRegisteredTransactions.remove(info);
      if (result != null)
        result.getPerformanceDataHolder().purge();

      result = remoteUnRegisteredTransactions.remove(info);
      if (result != null)
        result.getPerformanceDataHolder().purge();
    }

    /// <summary>
    /// Collects the ids whose flag is false, allocating the list only when one is found. Example:
    /// {5: false, 7: true, 9: false} yields 5 and 9 in iteration order. With no match it returns an
    /// empty array, never null.
    /// </summary>
    private long[] getEUMTransactionsToEnable()
    {
      IList<long?> eums = null;
      var iterator = discoveredEUMTransactions.keySetIterator();
      while (iterator.hasNext())
      {
        long? key = iterator.next();
        // not send yet
        if (!discoveredEUMTransactions.get(key).get())
        {
          if (eums == null)
          {
            eums = new List<long?>();
          }

          eums.Add(key);
        }
      }

      if (eums != null)
      {
        return CollectionHelper.collectionToLongArray(eums);
      }
      else
      {
        return new long[0];
      }
    }

    /// <summary>
    /// This is used by the AgentSynchronizeHandler
    /// This method updates BT mapping information based on the response we got from the controller
    /// This method will always cleanup the existing transaction list if it's updated
    /// </summary>
    public override void setTransactions(ICollection<BusinessTransaction> allKnownTransactions)
    {
      ADHashMap<BTInfo, ADLong> temp = 
        new ADHashMap<BTInfo, ADLong>();

      foreach (BusinessTransaction businessTransaction in allKnownTransactions)
      {
        //Check for own component
        if (businessTransaction.getComponentId() == configChannel.getComponentID())
        {
          BTInfo info = new BTInfo(businessTransaction.getInternalName(), businessTransaction.getEntryPointTypeString(), businessTransaction.getComponentId());

          if (businessTransaction.getId() > 0)
          {
            temp.put(info, new ADLong(businessTransaction.getId()));
            string ruleId = businessTransaction.getRuleId();
            if (ruleId != null)
            {
              info.setRuleId(ruleId);
              logger.Info($"Rule-Id present for controller BT: {businessTransaction} rule-id: {ruleId}");
            }
          }
          else
          {
            logger.Warn($"Transaction ID from controller is invalid for bt = [{businessTransaction.getInternalName()}] id = [{businessTransaction.getId()}]");
          }
        }
      }
      ADConcurrentHashMap<BTInfo,ADLong> newMap = createNewKnownTransactionsMap();
      newMap.putAll(temp);
      knownTransactions = newMap;

      if (logger.IsDebugEnabled) {
        logger.Debug($"New set of tx: {knownTransactions}");
      }
    }

    /// <summary>
    /// Assigns controller ids to the unregistered transactions the controller accepted and moves
    /// them into the registered maps. It returns the names of the local ones that were newly
    /// registered.
    /// </summary>
    private IList<string> _setTransactionIDs(ADMap<BTInfo, AgentBusinessTransaction> registeredBTs, ADMap<BTInfo, AgentBusinessTransaction> transactionsToRegisterMap)
    {
      IList<string> newlyRegisteredTransactions = new List<string>();

      ADIterator<BTInfo> trtIterator = localUnRegisteredTransactions.keySetIterator();

      while (trtIterator.hasNext())
      {
        BTInfo key = trtIterator.next();

        AgentBusinessTransaction registeredBT = registeredBTs.get(key);

        if (registeredBT == null)
        {
            if (AgentDebugEventSender.hasTransactionEventListeners)
            {
              AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_failed_registration", key.getInternalName(), key.getType(), false));
            }
            // A key missing from the request map was added after this run collected its DTOs. A
            // key that was sent but is absent from the results was refused by the controller.
            if (transactionsToRegisterMap.get(key) == null)
            {
              logger.Debug($"BusinessTransaction [{key}] not sent to controller for registration yet !");
            }
            else
            {
              logger.Info($"BusinessTransaction [{key}] was not registered by controller, controller max bt limit may have been reached !");
            }
        } else {

          if (AgentDebugEventSender.hasTransactionEventListeners)
          {
            AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_registered", registeredBT.getInternalName(), registeredBT.getEntryPointType(), false, registeredBT.getId()));
          }
  
          AgentBusinessTransaction unregisteredBT = localUnRegisteredTransactions.get(key);
          long newId = registeredBT.getId();
          unregisteredBT.setId(newId);
          logger.Info($"Registered BT Name[{unregisteredBT.getInternalName()}], Id[{newId}]");

          newlyRegisteredTransactions.Add(unregisteredBT.getInternalName());

          //move from non-registered to registered
          localUnRegisteredTransactions.remove(key);
          // If the id is already tracked, this key becomes an alias for the existing transaction.
          // The new instance is left out of registeredTransactions and its counters are never
          // registered.
          AgentBusinessTransaction existingBT = registeredTransactions.get(newId);
          if (existingBT != null)
          {
            registeredBTInfos.put(key, existingBT);
            logger.Info($"{key} will be tracked as {existingBT}");
          }
          else
          {
            registeredBTInfos.put(key, unregisteredBT);
            registeredTransactions.put(newId, unregisteredBT);
            allRegisteredTransactions.Add(unregisteredBT);
            // start aggregating the data for the component which will now be the source
            unregisteredBT.getPerformanceDataHolder().registerBTCounters(newId);

            // Update the BT from cached config
            btConfigUpdateHandler.updateBtFromCachedConfig(unregisteredBT, newId);
          }

          // The default overflow transaction is counted here so registeredTransactionsSize can
          // subtract it.
          if (key.getInternalName().Equals("_ALVIREL_DEFAULT_TX_"))
          {
            this.overFlowTxRegistered = true;
          }
        }
      }

      ADIterator<BTInfo> rtrtIterator = remoteUnRegisteredTransactions.keySetIterator();

      while (rtrtIterator.hasNext())
      {
        BTInfo key = rtrtIterator.next();

        //this key should have all links to this point.
        //get the registered BT
        var registeredBT = registeredBTs.get(key);

        if (registeredBT == null)
        {
          if (AgentDebugEventSender.hasTransactionEventListeners)
          {
            AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_failed_registration", key.getInternalName(), key.getType(), false));
          }
          logger.Info($"Remote Business Transaction [{key}] was not registered by controller !");
        }
        else
        {
          if (AgentDebugEventSender.hasTransactionEventListeners)
          {
            AgentDebugEventSender.getInstance().onEvent(new AgentDebugTransactionEvent("transaction_registered", registeredBT.getInternalName(), registeredBT.getEntryPointType(), false, registeredBT.getId()));
          }

          //custom rules from remote guys
          AgentBusinessTransaction unregisteredBT = remoteUnRegisteredTransactions.get(key);
          long newId = registeredBT.getId();
          unregisteredBT.setId(newId);

          remoteUnRegisteredTransactions.remove(key);
          // Remote registered entries are keyed by the new id and the component links of the
          // unregistered key.
          RegisteredBTInfo rbtInfo = new RegisteredBTInfo(newId, key.getComponentLinks());

          //Metric have to be initialized if this agent was forced to report a remote registered transaction just to walk the call graph.
          AgentBusinessTransaction metricsRegisteredBT = remoteRegisteredTransactions.get(rbtInfo);
          // A stored entry means the id was already registered through another request. The
          // duplicate's collected data is purged rather than merged.
          if (metricsRegisteredBT == null)
          {
            var businessTransaction = _reportRemoteRegisteredTransaction(unregisteredBT, rbtInfo);
            if (businessTransaction != null)
            {
              logger.Info($"Registering metrics for BT [{unregisteredBT.getInternalName()}] from remote-unregistered.");
              businessTransaction.getPerformanceDataHolder().registerBTCounters(unregisteredBT.getId());
            }
            else {
              logger.Info($"BT [{unregisteredBT.getInternalName()}] is already registered.");
            }
          } else {
            logger.Info($"BT [{unregisteredBT.getInternalName()}] is registered through another request. Drop.");
            unregisteredBT.getPerformanceDataHolder().purge();
          }
        }
      }
      return newlyRegisteredTransactions;
    }

    /// <summary>
    /// Keys are built from the DTO's name, type and component id. Each value gets a new performance
    /// data holder for the DTO's id. Example: an id of 0 with zeroOk false is logged as an error
    /// and skipped.
    /// </summary>
    private ADMap<BTInfo, AgentBusinessTransaction> createBTMap(ICollection<BusinessTransaction> registeredBTs, bool zeroOk)
    {
      ADMap<BTInfo, AgentBusinessTransaction> retVal = CollectionHelper.createHashMap<BTInfo, AgentBusinessTransaction>();

      foreach (BusinessTransaction businessTransaction in registeredBTs)
      {
        if (zeroOk || businessTransaction.getId() > 0)
        {
          var key = new BTInfo(businessTransaction.getInternalName(), businessTransaction.getEntryPointTypeString(), businessTransaction.getComponentId());
          retVal.put(key, AgentBusinessTransaction.convertFromDTO(businessTransaction, 
            agentDelegate.createBTPerfDataHolder(metricHandler.getAggregatorFactory(), businessTransaction.getId(), configChannel, percentileMethodProperty)));
        }
        else
        {
          logger.Error($"Ignoring transaction from controller: {businessTransaction.getId()} {businessTransaction.getInternalName()} {businessTransaction.getEntryPointTypeString()}");
        }
      }

      return retVal;
    }

    /// <summary>
    /// Gets the number of transaction that are unregistered
    /// </summary>
    public override int unregisteredTransactionsSize()
    {
      // Approximate, and counts only local unregistered transactions, not pending or remote ones.
      return localUnRegisteredTransactions.fastApproximateSize();
    }

    /// <summary>
    /// Gets the number of transaction that are registered
    /// </summary>
    public override int registeredTransactionsSize()
    {
      // Example: 11 entries including the default overflow transaction report 10, so overflow does
      // not use up the limit.
      if (overFlowTxRegistered)
      {
        return registeredTransactions.fastApproximateSize() - 1;
      }

      return registeredTransactions.fastApproximateSize();
    }

    public override AgentBusinessTransaction getBusinessTransactionForID(long? id)
    {
      return registeredTransactions.get(id);
    }

    public override ICollection<long?> getAllBusinessTransactionIDs()
    {
      return registeredTransactions.getAllKeys();
    }

    public override void setBTDataRequest(bool btDataRequest)
    {
      this.btDataRequest = btDataRequest;
    }

    public override int getTransactionLimit() {
      return maxTransactions.get();
    }

    /// <summary>
    /// Example: with a limit of 50, 45 registered plus 5 unregistered gives 50, so the limit is
    /// reached and isTransactionUnderLimit is false.
    /// </summary>
    public override bool isTransactionLimitReached() {
      return (registeredTransactionsSize()
              + unregisteredTransactionsSize()) >= getTransactionLimit();
    }

    public override bool isTransactionUnderLimit() {
      return (registeredTransactionsSize()
              + unregisteredTransactionsSize()) < getTransactionLimit();
    }

    public override bool isBTLockdownInEffect() {
      return btLockdownInEffect.get();
    }

    /// <summary>
    /// getAndSet changes the flag atomically and logs only when the value actually changes.
    /// </summary>
    public override void setBTLockdownInEffect(bool value) {
      bool current = btLockdownInEffect.getAndSet(value);
      if (current != value) {
        logger.Info($"BTLockdown changed from {current} to {value}");
      }
    }

    /// <summary>
    /// Changes the bound of remoteUnRegisteredTransactions, the map whose overflow throws
    /// BoundsExceededException.
    /// </summary>
    protected internal virtual void _setUnRegisteredTransactionBound(int unregisteredTxMap)
    {
      ((BoundedConcurrentHashMap<BTInfo, AgentBusinessTransaction>)remoteUnRegisteredTransactions).setNewUpperBound(unregisteredTxMap);
    }
  }

}

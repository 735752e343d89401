using AlviRel.Common;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using System.Threading;
using AlviRel.Agent.Interceptors.BackendResolvers;

namespace AlviRel.Agent.Interceptors
{
	/// <summary>
	/// Base Reversed Entry Interceptor. Ameant for special handling of Reversed Entry, when the questionable code is called when transaction is already terminated.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The unsafe case covers simple scenarios when JMS Receive code is triggered within the scope of non-JMS transaction. In this scenario us have to terminate existing transaction before we call the original method.
	/// </para>
	/// <para>
	/// Sinse Reversed Entry is in extremely rare cases a child of other transaction (HTTP->JMS). That is the only exception when we do not terminate current transaction
	/// </para>
	/// </remarks>
	abstract class AReversedEntryInterceptor : ATransactionEntryPointInterceptor, ICachedInterceptor
	{
		/// <summary>
		/// Reversed-entry call flow: MethodEnd of the instrumented method starts the transaction
		/// after the method returns, and a later MethodBegin on the thread holding the stored state
		/// ends it.
		/// </summary>
		private static readonly LazyLogger Log = new LazyLogger( "com.alvirel.tm.AReversedEntryInterceptor" );

		private object _returnValue;
		private Exception _exception;
		private IMatchPointPayload _matchPointPayload;

		private bool _isSafe;

		private ITransactionMonitor MonitoringService => transactionMonitor;

		protected abstract RequestDataStoreMetadataType RequestDataStoreMetadataType { get; }

		/// <inheritdoc />
		protected internal sealed override bool isCorrelationHeaderFound( object invokedObject, string className, string methodName, object[] paramValues )
		{
			// Return value and exception are set in MethodEnd before onMethodBegin, so overrides
			// see the finished call's result.
			return isCorrelationHeaderFound( invokedObject, className, methodName, paramValues, _returnValue, _exception );
		}

		/// <summary>
		/// Should have been "virtual", but that's how the underlaying, Java-based, infra is designed
		/// </summary>
		protected internal virtual bool isCorrelationHeaderFound( object invokedObject, string className, string methodName, object[] paramValues, object returnValue, Exception exception )
		{
			return base.isCorrelationHeaderFound( invokedObject, className, methodName, paramValues );
		}

		protected internal sealed override IMatchPointPayload initPayLoad( IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId )
		{
			// The payload is built once and reused until Cleanup clears it. LazyInitializer throws
			// if the factory returns null.
			return LazyInitializer.EnsureInitialized( ref _matchPointPayload, () => initPayLoad( btContext, invokedObject, className, methodName, paramValues, _returnValue, _exception, transformationId ) );
		}

		protected internal abstract IMatchPointPayload initPayLoad( IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, object returnValue, Exception exception, int transformationId );

		/// <inheritdoc />
		protected internal sealed override void addDisplayNameForSnapshot( IBTContext btContext, string className, IMatchPointPayload payload )
		{
			var snapshot = MonitoringService.getCurrentTransaction().getSnapshot();
			if (snapshot == null)
			{
				return;
			}

			// Add UnSafe Reversed Entries to a snapshot properties, for the triage purpose
			snapshot.addToProperty( EnumUtils.ToEnumString( SnapshotProperty.SafeReversedEntry ), $"{_isSafe}" );

			addDisplayNameForSnapshot( btContext, snapshot, className, payload );
		}

		/// <summary>
		/// Should have been "virtual", but that's how the underlaying, Java-based, infra is designed
		/// </summary>
		protected internal virtual void addDisplayNameForSnapshot( IBTContext btContext, Snapshot snapshot, string className, IMatchPointPayload payload )
		{ }

		/// <inheritdoc />
		protected internal override RootNode getRootNodeDefinition()
		{
			return RootNode.ROOT_NODE;
		}

		/// <summary>
		/// Flag indicating of the context is safe for immidiate Begin of the questionable entry
		/// </summary>
		protected virtual bool IsSafe
		{
			get { return JMSBackendResolver.JMSSingleThreaded; }
		}

		/// <summary>
		/// Never starts a transaction and always returns null. It only ends one that MethodEnd
		/// deferred.
		/// </summary>
		public virtual object MethodBegin( MethodExecutionEnv env )
		{
			var ctc = MonitoringService.getCurrentTransaction();
			if (ctc == null)
			{
				Log.Debug( $"Skip Reversed Entry Instrumentation End. No Transaction on the Thread" );
				return null;
			}


			// A transaction without this interceptor's metadata type is left running untouched.
			var metadata = ( ctc.getRequestDataStoreMetadata( RequestDataStoreMetadataType ) ) as ReversedEntryRequestDataStoreMetadata;
			if ( metadata == null )
			{
				Log.Debug( $"Skip Reversed Entry Instrumentation End. Unexpected Transaction on the Thread: {ctc}" );
				return null;
			}

			// The key is removed before ending so the stored state is consumed once; a repeated
			// call finds no metadata and skips.
			ctc.removeRequestDataStoreMetadataKey( RequestDataStoreMetadataType );
			// The exception was already reported when the deferred transaction began, so none is
			// passed here.
			onMethodEnd( metadata.State, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, null, null, env.CurrentTransformationContextId );
			Log.Debug( $"Successful Reversed Entry Instrumentation End: {ctc}" );
			return null;
		}

		/// <summary>
		/// Runs after the instrumented method has returned and begins a transaction only when none
		/// is current.
		/// </summary>
		public virtual void MethodEnd( object state, MethodExecutionEnv env )
		{
			var ctc = MonitoringService.getCurrentTransaction();
			if (ctc != null)
			{
				Log.Debug( $"Skip Reversed Entry Instrumentation Begin. Existing Transaction on the Therad: {ctc}" );
				return;
			}

			// These must be set before onMethodBegin, because the initPayLoad and
			// isCorrelationHeaderFound overloads read them during it.
			_returnValue = env.Returnvalue;
			_exception = env.Exception as Exception;
			_isSafe = IsSafe;

			var tmpState = onMethodBegin( env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId );
			ctc = MonitoringService.getCurrentTransaction();
			// onMethodBegin can return without creating a transaction; onMethodEnd still gets
			// tmpState to balance the begin.
			if (ctc == null) // Monitoring not initialized, quickly wrap up 
			{
				Log.Debug( $"Reversed Entry Transaction was not Created. Is Agent Initialized?" );
				onMethodEnd( tmpState, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as Exception, env.Returnvalue, env.CurrentTransformationContextId );
				return;
			}

			// When not safe, the transaction is begun and ended in the same call, carrying the
			// exception and return value.
			if ( !_isSafe )
			{
				Log.Debug( $"Immediate Reversed Entry Instrumentation End. It is not Safe" );
				onMethodEnd( tmpState, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as Exception, env.Returnvalue, env.CurrentTransformationContextId );
				return;
			}

			// Deferr OnMethodEnd until the new Tread Executes a Questionable method
			ctc.setRequestDataStoreMetadata( RequestDataStoreMetadataType, new ReversedEntryRequestDataStoreMetadata( tmpState ) );

			// The deferred end passes no exception, so it is reported here. The BT id is -1 when
			// there is no BT context.
			if ( env.Exception is Exception exception )
			{
				var btContext = MonitoringService.getBTContext();
				var btid = btContext == null ? -1 : btContext.fetchBusinessTransactionId();
				var errorObject = ErrorObjectFactory.getErrorObject( exception, exception.Message, btid );
				MonitoringService.getErrorMonitor().reportError( errorObject );
			}

			Log.Debug( $"Successful Reversed Entry Instrumentation Begin: {ctc}" );
		}

		/// <summary>
		/// Metadata class that goes into Translation context to hold the tmpstate till the method end is called.
		/// </summary>
		private class ReversedEntryRequestDataStoreMetadata : ITranslationPlaceHolder
		{
			public ReversedEntryRequestDataStoreMetadata( object state )
			{
				State = state;
			}

			public object State { get; }
		}

		/// <inheritdoc />
		public override void Cleanup()
		{
			// _isSafe resets to false, so a reused instance holds nothing from a previous call.
			_returnValue = null;
			_exception = null;
			_matchPointPayload = null;
			_isSafe = false;

			base.Cleanup();
		}
	}
}

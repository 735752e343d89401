/*
 * Records the identity of a call that leaves this application for another. The constructor takes a
 * start time and stores the origin app, backend, exit type, exit subtype, source component and
 * business-transaction id in one shared control-info object. The target component and call type
 * stay on the breadcrumb itself. The downstream BT id, parent transaction and exit GUIDs, snapshot
 * flag and wrapped state object are filled in later through setters. ToString renders only the
 * values that are present.
 */
using System;
using System.Text;
using AlviRel.Coordinator;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.util.javalang;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class CrossAppBreadCrumb
		: IInterceptorStateObjectWrapper
	{
		/// <summary>
		/// The breadcrumb holds this as a nullable, so null means no call type was given, and
		/// ToString then leaves it out.
		/// </summary>
		public enum CallType
		{
			SYNC,
			ASYNC
		}
		/// <summary>
		/// Most of the breadcrumb's values live in this single instance rather than in separate
		/// fields. The getters and setters below read and write its members directly.
		/// </summary>
		private readonly AlviRel.Coordinator.Communication.IPC.uu.b crossAppControlInfo = new AlviRel.Coordinator.Communication.IPC.uu.b();
		private readonly string toComponent;
		/// <summary>
		/// downstreamBTid and parentTranGUID are the only mutable values kept outside
		/// crossAppControlInfo. They stay null until their setters run.
		/// </summary>
		private string downstreamBTid;
		private readonly global::System.Nullable<CallType> callType;
		private string parentTranGUID;
		public CrossAppBreadCrumb(string fromAppId, string backendId, global::System.Nullable<TransactionExitPointType> exitType, string exitSubType, string fromComponent, string btid, string toComponent, global::System.Nullable<CallType> callType)
		{
			// getStartTime returns the value taken here from vv.mv(), and nothing shown changes it
			// afterwards.
			this.crossAppControlInfo.o = com.alvirel.ee.util.clock.vv.mv();
			this.crossAppControlInfo.j = (object)((object)fromAppId) as string;
			this.crossAppControlInfo.aop = (string)((object)backendId);
			this.crossAppControlInfo.q = exitType;
			this.crossAppControlInfo.y = (object)((object)exitSubType) as string;
			this.crossAppControlInfo.w = (object)((object)fromComponent) as string;
			this.crossAppControlInfo.e = (string)((object)btid);
			this.toComponent = toComponent;
			this.callType = callType;
		}
		public virtual string getBackendId()
		{
			return this.crossAppControlInfo.aop;
		}
		public virtual global::System.Nullable<TransactionExitPointType> getExitType()
		{
			return this.crossAppControlInfo.q;
		}
		public virtual string getExitSubType()
		{
			return this.crossAppControlInfo.y;
		}
		public virtual string getFromAppId()
		{
			return this.crossAppControlInfo.j;
		}
		public virtual long getStartTime()
		{
			return this.crossAppControlInfo.o;
		}
		/// <summary>
		/// Together with setWrappedStateObject, this meets IInterceptorStateObjectWrapper. The
		/// value is held by reference in crossAppControlInfo and is printed by ToString when
		/// non-null.
		/// </summary>
		public virtual object getWrappedStateObject()
		{
			return this.crossAppControlInfo.g;
		}
		public virtual void setWrappedStateObject(object wrappedStateObject)
		{
			this.crossAppControlInfo.g = wrappedStateObject;
		}
		public virtual string getBtid()
		{
			return this.crossAppControlInfo.e;
		}
		public virtual string getFromComponent()
		{
			return this.crossAppControlInfo.w;
		}
		public virtual string getToComponent()
		{
			return this.toComponent;
		}
		public virtual global::System.Nullable<CallType> getCallType()
		{
			return this.callType;
		}
		public virtual string getDownstreamBTid()
		{
			return this.downstreamBTid;
		}
		public virtual void setDownstreamBTid(string downstreamBTid)
		{
			this.downstreamBTid = downstreamBTid;
		}
		/// <summary>
		/// This flag lives in crossAppControlInfo. Unlike the other values, it is never included by
		/// ToString.
		/// </summary>
		public virtual void setSnapshotEnabledForCrossAppBT(bool snapshotEnabledForCrossAppBT)
		{
			this.crossAppControlInfo.i = snapshotEnabledForCrossAppBT;
		}
		public virtual bool isSnapshotEnabledForCrossAppBT()
		{
			return this.crossAppControlInfo.i;
		}
		public virtual string getParentTranGUID()
		{
			return this.parentTranGUID;
		}
		public virtual void setParentTranGUID(string parentTranGUID)
		{
			this.parentTranGUID = parentTranGUID;
		}
		public virtual string getParentExitGUID()
		{
			return this.crossAppControlInfo.r;
		}
		/// <summary>
		/// This is the only shown setter that writes into crossAppControlInfo after construction
		/// besides the snapshot flag and wrapped state. ToString never prints this value.
		/// </summary>
		public virtual void setParentExitGUID(string parentExitGUID)
		{
			this.crossAppControlInfo.r = (string)((object)parentExitGUID);
		}
		/// <summary>
		/// Starts from a fixed prefix, then appends a labelled segment for each value that is set.
		/// Strings and nullable enums are appended only when non-null, and the start time only when
		/// non-zero. A fixed suffix closes the text. parentTranGUID, parentExitGUID and the
		/// snapshot flag are never printed.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247101, '7', 5));
			if (this.crossAppControlInfo.j != null)
			{
				sb.Append(AlviRel.Utils.Wrappers.br.s(5, 14, 12, 1011695018)).Append(this.crossAppControlInfo.j);
			}
			if (this.crossAppControlInfo.aop != null)
			{
				sb.Append(AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880731565, null)).Append(this.crossAppControlInfo.aop);
			}
			// exitType is read into a local once, so the null check and the ToString call see the
			// same value.
			global::System.Nullable<TransactionExitPointType> exitType = this.crossAppControlInfo.q;
			if (exitType != null)
			{
				sb.Append(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737625042, 1, 3)).Append(exitType.ToString());
			}
			if (this.crossAppControlInfo.y != null)
			{
				sb.Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(15L, 3, 543356171)).Append(this.crossAppControlInfo.y.ToString());
			}
			// Zero counts as unset here, so a start time of exactly zero is left out.
			if (this.crossAppControlInfo.o != 0L)
			{
				sb.Append(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737625050, 6, 15)).Append(global::System.Convert.ToString(this.crossAppControlInfo.o));
			}
			if (this.crossAppControlInfo.w != null)
			{
				sb.Append(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737625039, 3, 9)).Append(this.crossAppControlInfo.w);
			}
			if (this.crossAppControlInfo.e != null)
			{
				sb.Append(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 2, 6, 1277671142)).Append(this.crossAppControlInfo.e);
			}
			if (this.toComponent != null)
			{
				sb.Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(9L, 0, 543356390)).Append(this.toComponent);
			}
			if (this.downstreamBTid != null)
			{
				sb.Append(AlviRel.Utils.Wrappers.br.s(5, 7, 7, 1011694888)).Append(this.downstreamBTid);
			}
			if (this.crossAppControlInfo.g != null)
			{
				sb.Append(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(15L, 2, 1655671318, 14L)).Append(this.crossAppControlInfo.g.ToString());
			}
			if (this.callType != null)
			{
				sb.Append(AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(8, 1185801921, 10, typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.JMSPropertyTypeHelper.kf))).Append(this.callType.ToString());
			}
			sb.Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(11L, 3, 543353623));
			return sb.ToString();
		}
	}
}

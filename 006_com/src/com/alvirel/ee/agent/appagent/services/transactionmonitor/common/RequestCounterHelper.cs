/*
 * Keeps one counter object per long id in a map that the constructor creates, and the other
 * methods need that map in place. getIDCounter stores a dd(0) for an id whose entry is not a cm,
 * then returns the stored entry. resetCounters walks every stored id and passes 0 to each counter.
 */
using System;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class RequestCounterHelper
	{
		private PhpErrorConfiguration.aau counterStore;
		
		internal virtual void  resetCounters()
		{
			ni<Nullable<long>> ids = this.counterStore.a.gx() as ni<Nullable<long>>;
			while (ids.qt())
			{
				Nullable<long> id = ids.qv();
				this.counterStore.a.e(id).vh(0);
			}
		}
		
		public virtual cm getIDCounter(long id)
		{
			object counter = this.counterStore.a.e(new Nullable<long>(id));
			// Any lookup result that is not a cm, including null, falls through to storing a new
			// entry under this id.
			if (counter is cm)
			{
				return counter as cm;
			}
			
			this.counterStore.a.y(new Nullable<long>(id), new dd(0));
			return this.counterStore.a.e(new Nullable<long>(id));
		}
		
		public RequestCounterHelper()
		{
			counterStore = new PhpErrorConfiguration.aau();
			nq <Nullable<long>, cm> counters = new nq <Nullable<long>, cm> ();
			counterStore.a = counters;
		}
	}
}

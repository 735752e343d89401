/*
 * Holds the events gathered for one publish cycle, identified by the timeslice end timestamp, as
 * separate application, BT and machine lists. EventPublisher creates one per run and replaces only
 * the lists of non-empty categories before handing it to the subscriber, so untouched categories
 * keep the empty lists set by the constructor.
 */
namespace com.alvirel.ee.agent.commonservices.eventgeneration.events
{

	using System;
	using System.Text;
	using AgentCollectionHelper = com.alvirel.ee.agent.util.collection.AgentCollectionHelper;
	using com.alvirel.ee.agent.commonservices.eventgeneration;
	using com.alvirel.ee.events;
	using System.Collections.Generic;
	using ISerializable = AlviRel.Utils.Wrappers.Serializable;

	public class EventsForTimeslice : ISerializable
	{
	  private const long serialVersionUID = 1L;

	  private DateTime timesliceEndTimestamp;
	  private IList<AgentEventData> applicationEvents;
	  private IList<BTEventData> btEvents;
	  private IList<MachineEventData> machineEvents;

	  public EventsForTimeslice(DateTime timesliceEndTimestamp)
	  {
		this.timesliceEndTimestamp = timesliceEndTimestamp;
		// Starting with empty lists means the getters, hasEventsToPublish and ToString work
		// without null checks, unless a setter is later passed null.
		this.applicationEvents = AgentCollectionHelper.emptyList<AgentEventData>();
		this.btEvents = AgentCollectionHelper.emptyList<BTEventData>();
		this.machineEvents = AgentCollectionHelper.emptyList<MachineEventData>();
	  }

	  public virtual DateTime getTimesliceEndTimestamp()
	  {
		return timesliceEndTimestamp;
	  }

	  public virtual IList<AgentEventData> getApplicationEvents()
	  {
		return applicationEvents;
	  }

	  public virtual void setApplicationEvents(IList<AgentEventData> applicationEvents)
	  {
		this.applicationEvents = applicationEvents;
	  }

	  public virtual IList<BTEventData> getBtEvents()
	  {
		return btEvents;
	  }

	  public virtual void setBtEvents(IList<BTEventData> btEvents)
	  {
		this.btEvents = btEvents;
	  }

	  public virtual IList<MachineEventData> getMachineEvents()
	  {
		return machineEvents;
	  }

	  public virtual void setMachineEvents(IList<MachineEventData> machineEvents)
	  {
		this.machineEvents = machineEvents;
	  }

	  public virtual bool hasEventsToPublish()
	  {
		// True when at least one of the three lists has an entry.
		return applicationEvents.Count > 0 || btEvents.Count > 0 || machineEvents.Count > 0;
	  }

	  public override string ToString()
	  {
		StringBuilder sb = new StringBuilder();
		// Only this header line ends with a newline; the events are appended one after another
		// with no separator between them.
		sb.Append("Events in timeslice [" + timesliceEndTimestamp + "]").Append("\n");
		foreach (AgentEventData applicationEvent in applicationEvents)
		{
		  sb.Append(applicationEvent.ToString());
		}

		foreach (AgentEventData btEvent in btEvents)
		{
		  sb.Append(btEvent.ToString());
		}

		foreach (AgentEventData machineEvent in machineEvents)
		{
		  sb.Append(machineEvent.ToString());
		}

		return sb.ToString();
	  }
	}


}

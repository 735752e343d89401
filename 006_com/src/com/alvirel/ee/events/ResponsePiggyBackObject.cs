/*
 * Holds a list of transient event data entries, exposed under the name transient operation
 * sessions.
 */
using System;
using System.Collections.Generic;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.events
{


	public class ResponsePiggyBackObject : RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

	  private IList<TransientEventData> sessions;

	  public virtual void setTransientOperationSessions(IList<TransientEventData> sessions)
	  {
		this.sessions = sessions;
	  }

	  public virtual IList<TransientEventData> getTransientOperationSessions()
	  {
		// A null list reads as an empty serializable list, so callers can iterate without a null
		// check; the setter stores the given list by reference.
		if ( sessions == null )
		{
		  return CollectionHelper.emptySerializableList<TransientEventData>();
		}
		return sessions;
	  }
	}

}

/*
 * Maps a node re-registration ticket both ways between the API DTO and its boot counterpart by
 * calling each getter and passing the result to the matching setter on a new instance, and it
 * returns null for null input.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.dtobootimpl;

namespace com.alvirel.ee.util.dtoconvert
{
	public abstract class ReregisterNodeTicketConverter
	{
		/// <summary>
		/// The two overloads set the same nine properties, so a field added to the ticket must be
		/// added to both, or it will be lost in one direction.
		/// </summary>
		public static ReregisterNodeTicket convert(ReregisterNodeTicketBoot original)
		{
			if (original != null)
			{
				ReregisterNodeTicket result = new ReregisterNodeTicket();
				result.setNodeId(original.getNodeId());

				// The move flag and the current and new application, component and node names are
				// all set regardless of whether a move is requested.
				result.setMoveNode(original.isMoveNode());
				result.setCurrentApplicationName(original.getCurrentApplicationName());
				result.setCurrentComponentName(original.getCurrentComponentName());
				result.setCurrentNodeName(original.getCurrentNodeName());
				result.setNewApplicationName(original.getNewApplicationName());
				result.setNewComponentName(original.getNewComponentName());
				result.setNewNodeName(original.getNewNodeName());
				result.setNodeUniqueLocalId(original.getNodeUniqueLocalId());

				return result;
			}

			// A null ticket gives a null result instead of an empty ticket.
			return null;
		}

		public static ReregisterNodeTicketBoot convert(ReregisterNodeTicket original)
		{
			if (original != null)
			{
				ReregisterNodeTicketBoot result = new ReregisterNodeTicketBoot();
				result.setNodeId(original.getNodeId());

				result.setMoveNode(original.isMoveNode());
				result.setCurrentApplicationName(original.getCurrentApplicationName());
				result.setCurrentComponentName(original.getCurrentComponentName());
				result.setCurrentNodeName(original.getCurrentNodeName());
				result.setNewApplicationName(original.getNewApplicationName());
				result.setNewComponentName(original.getNewComponentName());
				result.setNewNodeName(original.getNewNodeName());
				result.setNodeUniqueLocalId(original.getNodeUniqueLocalId());

				return result;
			}

			return null;
		}
	}
}

/*
 * Carries a node id, a move flag, the node's current and new application, component and node
 * names, and a unique local id, and converts them to and from a string-to-string map. The map
 * constructor and toObjectStateMap use the same nine key constants, so writing a ticket out and
 * reading it back restores its fields. Equals and GetHashCode cover all nine fields.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System;
	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// This ticket will be used to re-register a node or to get information about the node which is being moved.
	/// </summary>
	public class ReregisterNodeTicket : RalbevelSerializable
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// These strings are the map keys read by the map constructor and written by
		/// toObjectStateMap; changing one changes the map format on both sides.
		/// </summary>
		private const string NODE_ID = "nodeId";
		private const string IS_MOVE_NODE = "isMoveNode";
		private const string CURRENT_APP_NAME = "currentAppName";
		private const string CURRENT_COMPONENT_NAME = "currentComponentName";
		private const string CURRENT_NODE_NAME = "currentNodeName";
		private const string NODE_UNIQUE_LOCAL_ID = "nodeUniqueLocalId";
		private const string NEW_APP_NAME = "newAppName";
		private const string NEW_COMPONENT_NAME = "newComponentName";
		private const string NEW_NODE_NAME = "newNodeName";


		/// <summary>
		/// nodeId and moveNode are value types, so an empty ticket holds 0 and false, while the
		/// seven strings start null.
		/// </summary>
		private long nodeId;
		private bool moveNode;
		private string currentApplicationName;
		private string currentComponentName;
		private string currentNodeName;
		private string nodeUniqueLocalId;
		private string newApplicationName;
		private string newComponentName;
		private string newNodeName;

		public ReregisterNodeTicket()
		{
		}

		/// <summary>
		/// Fields whose key yields null keep their defaults: nodeId 0, moveNode false and null
		/// strings.
		/// </summary>
		public ReregisterNodeTicket(ADMap<string, string> objectStateMap)
		{
			string nodeId = objectStateMap.get(NODE_ID);
			if (nodeId != null)
			{
				try
				{
                    // Only FormatException is caught, so text such as "abc" leaves nodeId at 0,
                    // while a number beyond the long range raises OverflowException to the caller.
                    this.nodeId = System.Convert.ToInt64(nodeId);
				}
				catch (FormatException)
				{
					// $JL-SWALLOWED_EXCEPTION$
				}
			}
			// Convert.ToBoolean returns false for a null string and accepts true in any letter
			// case, including the "True" that toObjectStateMap writes; any other text throws
			// FormatException, which is not caught here.
			moveNode = System.Convert.ToBoolean(objectStateMap.get(IS_MOVE_NODE));
			// Each name is assigned only when present, so an absent key leaves the field null and
			// toObjectStateMap later omits it again.
			string currentApplicationName = objectStateMap.get(CURRENT_APP_NAME);
			if (currentApplicationName != null)
			{
				this.currentApplicationName = currentApplicationName;
			}
			string currentComponentName = objectStateMap.get(CURRENT_COMPONENT_NAME);
			if (currentComponentName != null)
			{
				this.currentComponentName = currentComponentName;
			}
			string currentNodeName = objectStateMap.get(CURRENT_NODE_NAME);
			if (currentNodeName != null)
			{
				this.currentNodeName = currentNodeName;
			}
			string uniqueLocalId = objectStateMap.get(NODE_UNIQUE_LOCAL_ID);
			if (uniqueLocalId != null)
			{
				this.nodeUniqueLocalId = uniqueLocalId;
			}
			string newApplicationName = objectStateMap.get(NEW_APP_NAME);
			if (newApplicationName != null)
			{
				this.newApplicationName = newApplicationName;
			}
			string newComponentName = objectStateMap.get(NEW_COMPONENT_NAME);
			if (newComponentName != null)
			{
				this.newComponentName = newComponentName;
			}
			string newNodeName = objectStateMap.get(NEW_NODE_NAME);
			if (newNodeName != null)
			{
				this.newNodeName = newNodeName;
			}
		}

		/// <summary>
		/// Builds a new map on each call, so callers may change it without touching the ticket.
		/// </summary>
		public virtual ADMap<string, string> toObjectStateMap()
		{
            ADMap<string, string> objectStateMap = new ADHashMap<string, string>();
			// The id and move flag are written on every call, even at their defaults: a fresh
			// ticket gives "0" and "False".
			objectStateMap.put(NODE_ID, Convert.ToString(nodeId));
			objectStateMap.put(IS_MOVE_NODE, Convert.ToString(moveNode));
			// Null names are left out of the map rather than stored, and the null checks in the
			// map constructor turn their absence back into null fields.
			if (currentApplicationName != null)
			{
				objectStateMap.put(CURRENT_APP_NAME, currentApplicationName);
			}
			if (currentComponentName != null)
			{
				objectStateMap.put(CURRENT_COMPONENT_NAME, currentComponentName);
			}
			if (currentNodeName != null)
			{
				objectStateMap.put(CURRENT_NODE_NAME, currentNodeName);
			}
			if (nodeUniqueLocalId != null)
			{
				objectStateMap.put(NODE_UNIQUE_LOCAL_ID, nodeUniqueLocalId);
			}
			if (newApplicationName != null)
			{
				objectStateMap.put(NEW_APP_NAME, newApplicationName);
			}
			if (newComponentName != null)
			{
				objectStateMap.put(NEW_COMPONENT_NAME, newComponentName);
			}
			if (newNodeName != null)
			{
				objectStateMap.put(NEW_NODE_NAME, newNodeName);
			}
			return objectStateMap;
		}

		/// <summary>
		/// @return the nodeId
		/// </summary>
		public virtual long getNodeId()
		{
			return nodeId;
		}

		/// <summary>
		/// @param nodeId the nodeId to set
		/// </summary>
		public virtual void setNodeId(long nodeId)
		{
			this.nodeId = nodeId;
		}

		/// <summary>
		/// @return the moveNode
		/// </summary>
		public virtual bool isMoveNode()
		{
			return moveNode;
		}

		/// <summary>
		/// @param moveNode the moveNode to set
		/// </summary>
		public virtual void setMoveNode(bool moveNode)
		{
			this.moveNode = moveNode;
		}

		/// <summary>
		/// @return the currentApplicationName
		/// </summary>
		public virtual string getCurrentApplicationName()
		{
			return currentApplicationName;
		}

		/// <summary>
		/// @param currentApplicationName the currentApplicationName to set
		/// </summary>
		public virtual void setCurrentApplicationName(string currentApplicationName)
		{
			this.currentApplicationName = currentApplicationName;
		}

		/// <summary>
		/// @return the currentComponentName
		/// </summary>
		public virtual string getCurrentComponentName()
		{
			return currentComponentName;
		}

		/// <summary>
		/// @param currentComponentName the currentComponentName to set
		/// </summary>
		public virtual void setCurrentComponentName(string currentComponentName)
		{
			this.currentComponentName = currentComponentName;
		}

		/// <summary>
		/// @return the currentNodeName
		/// </summary>
		public virtual string getCurrentNodeName()
		{
			return currentNodeName;
		}

		/// <summary>
		/// @param currentNodeName the currentNodeName to set
		/// </summary>
		public virtual void setCurrentNodeName(string currentNodeName)
		{
			this.currentNodeName = currentNodeName;
		}

		/// <summary>
		/// @return the newApplicationName
		/// </summary>
		public virtual string getNewApplicationName()
		{
			return newApplicationName;
		}

		/// <summary>
		/// @param newApplicationName the newApplicationName to set
		/// </summary>
		public virtual void setNewApplicationName(string newApplicationName)
		{
			this.newApplicationName = newApplicationName;
		}

		/// <summary>
		/// @return the newComponentName
		/// </summary>
		public virtual string getNewComponentName()
		{
			return newComponentName;
		}

		/// <summary>
		/// @param newComponentName the newComponentName to set
		/// </summary>
		public virtual void setNewComponentName(string newComponentName)
		{
			this.newComponentName = newComponentName;
		}

		/// <summary>
		/// @return the newNodeName
		/// </summary>
		public virtual string getNewNodeName()
		{
			return newNodeName;
		}

		/// <summary>
		/// @param newNodeName the newNodeName to set
		/// </summary>
		public virtual void setNewNodeName(string newNodeName)
		{
			this.newNodeName = newNodeName;
		}

		/// <summary>
		/// @return the nodeUniqueLocalId
		/// </summary>
		public virtual string getNodeUniqueLocalId()
		{
			return nodeUniqueLocalId;
		}

		/// <summary>
		/// @param uniqueLocalId the nodeUniqueLocalId to set
		/// </summary>
		public virtual void setNodeUniqueLocalId(string uniqueLocalId)
		{
			this.nodeUniqueLocalId = uniqueLocalId;
		}

		/// <summary>
		/// Compares all nine fields, using ordinal, case-sensitive string equality, so "App" and
		/// "app" differ.
		/// </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Requires the exact same runtime type, so a subclass instance never equals a plain
			// ticket.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			ReregisterNodeTicket that = (ReregisterNodeTicket) o;

			if (nodeId != that.nodeId)
			{
				return false;
			}
			if (moveNode != that.moveNode)
			{
				return false;
			}
			// Each name test treats two nulls as equal and a null against a non-null value as
			// different.
			if (currentApplicationName != null ? !currentApplicationName.Equals(that.currentApplicationName) : that.currentApplicationName != null)
			{
				return false;
			}
			if (currentComponentName != null ? !currentComponentName.Equals(that.currentComponentName) : that.currentComponentName != null)
			{
				return false;
			}
			if (currentNodeName != null ? !currentNodeName.Equals(that.currentNodeName) : that.currentNodeName != null)
			{
				return false;
			}
			if (nodeUniqueLocalId != null ? !nodeUniqueLocalId.Equals(that.nodeUniqueLocalId) : that.nodeUniqueLocalId != null)
			{
				return false;
			}
			if (newApplicationName != null ? !newApplicationName.Equals(that.newApplicationName) : that.newApplicationName != null)
			{
				return false;
			}
			if (newComponentName != null ? !newComponentName.Equals(that.newComponentName) : that.newComponentName != null)
			{
				return false;
			}
			return newNodeName != null ? newNodeName.Equals(that.newNodeName) : that.newNodeName == null;
		}

		/// <summary>
		/// Uses the same nine fields as Equals, so equal tickets hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			// Folds the high 32 bits of nodeId into the low ones, and the unsigned shift avoids
			// sign extension; for example 0x100000002 XOR 0x1 keeps low 32 bits of 3.
			int result = (int) (nodeId ^ (long) ((ulong) nodeId >> 32));
			// Each step multiplies the running value by 31 and adds the next field's hash,
			// wrapping silently in the default unchecked context; a false flag and each null name
			// add 0.
			result = 31 * result + (moveNode ? 1 : 0);
			result = 31 * result + (currentApplicationName != null ? currentApplicationName.GetHashCode() : 0);
			result = 31 * result + (currentComponentName != null ? currentComponentName.GetHashCode() : 0);
			result = 31 * result + (currentNodeName != null ? currentNodeName.GetHashCode() : 0);
			result = 31 * result + (nodeUniqueLocalId != null ? nodeUniqueLocalId.GetHashCode() : 0);
			result = 31 * result + (newApplicationName != null ? newApplicationName.GetHashCode() : 0);
			result = 31 * result + (newComponentName != null ? newComponentName.GetHashCode() : 0);
			result = 31 * result + (newNodeName != null ? newNodeName.GetHashCode() : 0);
			return result;
		}
	}
}

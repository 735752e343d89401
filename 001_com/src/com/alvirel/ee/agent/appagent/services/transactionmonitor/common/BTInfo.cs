/*
 * Holds a business transaction's identity (internal name, entry point type and component ID) plus
 * optional component links and a rule ID, and gives it value equality. The four-argument
 * constructor builds its own link list, while setComponentLinks stores the caller's list as given.
 * Equals and GetHashCode both use name, type and ID. Equals also compares links, but only when
 * both sides have a list, and GetHashCode leaves links out, so equal objects always share a hash.
 * The rule ID affects neither.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using EqualsUtil = com.alvirel.ee.util.collections.EqualsUtil;

	/// <summary>
	/// A POJO that contains all information about a business transaction
	/// </summary>
	public class BTInfo
	{

		public BTInfo(string internalName, string type, long componentID)
		{
			this.internalName = internalName;
			this.type = type;
			this.componentID = componentID;
		}

		/// <summary>
		/// Initializes all values including a copy of the componentLinks
		/// </summary>
		public BTInfo(string internalName, string type, long componentID, IList<ComponentLink> componentLinks)
		{
			this.internalName = internalName;
			this.type = type;
			this.componentID = componentID;
			// A null input list leaves componentLinks null rather than an empty list, which
			// matters to Equals: null links skip the link comparison.
			IList<ComponentLink> tempComponentLinks = null;
			if (componentLinks != null)
			{
				tempComponentLinks = new List<ComponentLink>();
				foreach (ComponentLink componentLink in componentLinks)
				{
					if (componentLink != null)
					{
						// Null entries are dropped and each remaining link is rebuilt through
						// ComponentLink's constructor that takes a link, so the stored list is a
						// separate list from the caller's.
						tempComponentLinks.Add(new ComponentLink(componentLink));
					}
				}
			}
			this.componentLinks = tempComponentLinks;
		}

		private string internalName;
		private string type;
		private long componentID;
		private IList<ComponentLink> componentLinks;

		private string ruleId;

		public virtual string getInternalName()
		{
			return internalName;
		}

		public virtual void setInternalName(string internalName)
		{
			this.internalName = internalName;
		}

		public virtual string getType()
		{
			return type;
		}

		public virtual void setType(string type)
		{
			this.type = type;
		}

		public virtual long getComponentID()
		{
			return componentID;
		}

		public virtual void setComponentID(long componentID)
		{
			this.componentID = componentID;
		}

		public virtual IList<ComponentLink> getComponentLinks()
		{
			return componentLinks;
		}

		public virtual void setComponentLinks(IList<ComponentLink> componentLinks)
		{
			this.componentLinks = componentLinks;
		}

		/// <returns> the ruleId </returns>
		public virtual string getRuleId()
		{
			return ruleId;
		}

		/// <param name="ruleId"> the ruleId to set </param>
		public virtual void setRuleId(string ruleId)
		{
			this.ruleId = ruleId;
		}

		public override bool Equals(object o)
		{
			if (!(o is BTInfo))
			{
				return false;
			}
			BTInfo info = (BTInfo) o;
			// A null internalName matches only another null name, as GetHashCode tolerates a
			// null name.
			if (!string.Equals(internalName, info.getInternalName()))
			{
				return false;
			}
			if (!string.Equals(type, info.getType()))
			{
				return false;
			}
			if (componentID != info.getComponentID())
			{
				return false;
			}
			// If either side's links are null, links are not compared, so an object with links [A]
			// equals one with null links when name, type and ID match.
			if (componentLinks != null && info.getComponentLinks() != null && !EqualsUtil.safeCompareCollections(componentLinks, info.getComponentLinks()))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// A null name or type adds nothing to the hash; that step is skipped and result keeps
			// its running value.
			int result = 17;
			if (internalName != null)
			{
				result = 37 * result + internalName.GetHashCode();
			}
			if (type != null)
			{
				result = 37 * result + type.GetHashCode();
			}
			// Folds the 64-bit ID into an int by XORing its high and low halves, for example (1L
			// << 32) | 5 gives 5 ^ 1 = 4; the unsigned shift keeps negative IDs from
			// sign-extending.
			result = 37 * result + (int)(componentID ^ (long)((ulong)componentID >> 32));
			return result;
		}

		public override string ToString()
		{
			StringBuilder str = new StringBuilder();
			// Links and rule ID are not included in the text.
			str.Append("Business Transaction [").Append(internalName).Append("] Entry Point Type [").Append(type).Append("] Component ID [").Append(componentID).Append("]");
			return str.ToString();
		}
	}

}

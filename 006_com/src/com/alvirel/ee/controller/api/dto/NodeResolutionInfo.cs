/*
 * Carries what is known about a transaction exit point so its destination node can be resolved: an
 * optional exit-point type, a subtype string, name/value properties, and a flag with a reason for
 * skipping resolution. The two fuller constructors share one assignment path through the
 * three-argument constructor, and the do-not-resolve pair is set on top of it. The static
 * getFirstInfoOfType picks one entry from an array by type. Equals, GetHashCode and ToString cover
 * all five fields, and properties are compared, hashed and printed through CollectionHelper.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;
using System;
using System.Text;

namespace com.alvirel.ee.controller.api.dto
{
	[Serializable]
	public class NodeResolutionInfo : RalbevelSerializable
	{
		private const long serialVersionUID = 1L;
		/// <summary>
		/// Nullable so that an info can exist without a type; getFirstInfoOfType called with a null
		/// type matches exactly these entries.
		/// </summary>
		private TransactionExitPointType? exitPointType = null;
		private NameValuePair[] properties;
		private string exitPointSubtype;
		/// <summary>
		/// Stays false unless the five-argument constructor or setDoNotResolve sets it.
		/// </summary>
		private bool doNotResolve = false;
		private string doNotResolveReason;
        
        /// <summary>
        /// Derives the subtype from the type through EnumHelper.getName, passing the type's integer
        /// value and the type itself, then defers to the three-argument constructor.
        /// </summary>
        public NodeResolutionInfo(TransactionExitPointType? exitPointType, params NameValuePair[] properties) : this(exitPointType, EnumHelper.getName(((int)exitPointType), exitPointType), properties)
        {
            
        }
       
		/// <summary>
		/// The properties array is stored as given, not copied, so later changes the caller makes
		/// to its elements show through this object.
		/// </summary>
		public NodeResolutionInfo(TransactionExitPointType? exitPointType, string exitPointSubtype, params NameValuePair[] properties)
		{
			this.exitPointType = exitPointType;
			this.properties = properties;
			this.exitPointSubtype = exitPointSubtype;
		}

		public NodeResolutionInfo()
		{
		}

		/// <summary>
		/// Used when there is no viable destination address and the destination will consequently not 
		/// require resolution. DoNotResolveReason must be set.
		/// </summary>
		/// <param name="exitPointType"> </param>
		/// <param name="exitPointSubtype"> </param>
		/// <param name="doNotResolve"> </param>
		/// <param name="doNotResolveReason"> </param>
		/// <param name="properties"> </param>
		public NodeResolutionInfo(TransactionExitPointType? exitPointType, string exitPointSubtype, bool doNotResolve, string doNotResolveReason, params NameValuePair[] properties) : this(exitPointType, exitPointSubtype, properties)
		{
			// Runs after the chained constructor has set the type, subtype and properties, so only
			// the two resolution fields are left to assign here.
			this.doNotResolve = doNotResolve;
			this.doNotResolveReason = doNotResolveReason;
		}

		public virtual TransactionExitPointType? getExitPointType()
		{
			return exitPointType;
		}

		public virtual void setExitPointType(TransactionExitPointType? exitPointType)
		{
			this.exitPointType = exitPointType;
		}

		public virtual string getExitPointSubtype()
		{
			return exitPointSubtype;
		}

		public virtual void setExitPointSubtype(string exitPointSubtype)
		{
			this.exitPointSubtype = exitPointSubtype;
		}

		public virtual NameValuePair[] getProperties()
		{
			return properties;
		}

		public virtual void setProperties(params NameValuePair[] properties)
		{
			this.properties = properties;
		}

		public virtual bool isDoNotResolve()
		{
			return doNotResolve;
		}

		public virtual void setDoNotResolve(bool doNotResolve)
		{
			this.doNotResolve = doNotResolve;
		}

		public virtual string getDoNotResolveReason()
		{
			return doNotResolveReason;
		}

		public virtual void setDoNotResolveReason(string doNotResolveReason)
		{
			this.doNotResolveReason = doNotResolveReason;
		}

		/// <summary>
		/// Returns the first entry in array order whose type equals the given one, or null when the
		/// array is null or nothing matches; for example, with entries typed A, B, B and a request
		/// for B, the second entry is returned.
		/// </summary>
		public static NodeResolutionInfo getFirstInfoOfType(NodeResolutionInfo[] infos, TransactionExitPointType? exitPointType)
		{
			if (infos == null)
			{
				return null;
			}
			foreach (NodeResolutionInfo nodeResolutionInfo in infos)
			{
				// Lifted nullable comparison: two null types are equal, and a null type never
				// equals a set one.
				if (nodeResolutionInfo.exitPointType == exitPointType)
				{
					return nodeResolutionInfo;
				}
			}
			return null;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("NodeResolutionInfo");
			// A null type appends nothing after the equals sign.
			sb.Append("[exitPointType=").Append(exitPointType);
			sb.Append(", exitPointSubtype=").Append(exitPointSubtype);
			sb.Append(", properties=").Append(CollectionHelper.arrayToString(properties));
			sb.Append(", doNotResolve=").Append(doNotResolve);
			sb.Append(", doNotResolveReason=").Append(doNotResolveReason);
			sb.Append(']');
			return sb.ToString();
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Requires the exact same runtime type, so a subclass instance never equals a plain
			// NodeResolutionInfo even when every field matches.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			NodeResolutionInfo that = (NodeResolutionInfo) o;

            // Null-safe string check: both null counts as equal, and exactly one null counts as
            // different.
            if (exitPointSubtype != null ? !exitPointSubtype.Equals(that.exitPointSubtype) : that.exitPointSubtype != null)
            {
                return false;
            }
            if (exitPointType != that.exitPointType)
			{
				return false;
			}
            // Arrays are compared by content through CollectionHelper, not by reference.
            if (!CollectionHelper.arrayEquals(properties, that.properties))
            {
                return false;
            }
            if (doNotResolve != that.doNotResolve)
			{
				return false;
			}
            if (doNotResolveReason != null ? !doNotResolveReason.Equals(that.doNotResolveReason) : that.doNotResolveReason != null)
            {
                return false;
            }

            return true;
		}
        
		public override int GetHashCode()
		{
			// Uses the 31-multiplier chain over the five fields, and each null field adds 0; with
			// only doNotResolve set to true, the steps give 0, 0, 0, then 31*0+1 = 1, then 31*1+0
			// = 31.
			int result = exitPointType.HasValue ? exitPointType.GetHashCode() : 0;
            result = 31 * result + (properties != null ? CollectionHelper.getJavaAlgorithmArrayHashCode(properties) : 0);
            result = 31 * result + (exitPointSubtype != null ? exitPointSubtype.GetHashCode() : 0);
            // Convert.ToBoolean returns the same bool, so this adds its hash, which is 1 for true
            // and 0 for false.
            result = 31 * result + Convert.ToBoolean(doNotResolve).GetHashCode();
            result = 31 * result + (doNotResolveReason != null ? doNotResolveReason.GetHashCode() : 0);
			return result;
		}

		/// <summary>
		/// A null properties array counts as zero properties.
		/// </summary>
		public virtual int getNumberOfProperties()
		{
			if (this.properties == null)
			{
				return 0;
			}
			return this.properties.Length;
		}
	}
}

/*
 * Models one hop in a call chain between components: a source component, an optional target, an
 * optional exit point type and subtype, and an optional thread marker. All fields but the thread
 * marker are fixed at construction. A hash code is computed from source, exit type, target and
 * thread marker and refreshed whenever the thread marker is set, so Equals and GetHashCode stay in
 * step. A link with only a thread marker and no target or exit type stands for a captured thread
 * fork.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;
using System.Linq;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public class ComponentLink
	{
		private readonly string fromComponentID;

		private readonly TransactionExitPointType? exitPointType;

		private readonly string exitPointSubType;

		private readonly string toComponentID;

		/// <summary>
		/// The only mutable field; volatile so a value set on one thread is seen by reads on other
		/// threads without locking.
		/// </summary>
		private volatile string latestThreadAddId;

		private int hashCodeCache;

        /// <summary>
        /// When a type is given, the subtype defaults to the enum name of that type; with no type
        /// the subtype stays null.
        /// </summary>
        public ComponentLink(string fromComponentID, string toComponentID, TransactionExitPointType? exitPointType)
        {            this.fromComponentID = fromComponentID;
			this.toComponentID = toComponentID;
			this.exitPointType = exitPointType;
			this.exitPointSubType = exitPointType.HasValue ? EnumHelper.getName<TransactionExitPointType>((int) exitPointType.Value, exitPointType) : null;
			this.hashCodeCache = this.computeHashCode();
		}

		public ComponentLink(string fromComponentID, string toComponentID, TransactionExitPointType? exitPointType, string exitPointSubType)
		{
			this.fromComponentID = fromComponentID;
			this.toComponentID = toComponentID;
			this.exitPointType = exitPointType;
			this.exitPointSubType = exitPointSubType;
			this.hashCodeCache = this.computeHashCode();
		}

		public ComponentLink(string fromComponentID, string latestThreadAddId, string toComponentID, TransactionExitPointType? exitPointType)
		{
			this.fromComponentID = fromComponentID;
			this.toComponentID = toComponentID;
			this.exitPointType = exitPointType;
			this.exitPointSubType = exitPointType.HasValue ? EnumHelper.getName<TransactionExitPointType>((int) exitPointType.Value, exitPointType) : null;
			this.latestThreadAddId = latestThreadAddId;
			this.hashCodeCache = this.computeHashCode();
		}

		public ComponentLink(string fromComponentID, string latestThreadAddId, string toComponentID, TransactionExitPointType? exitPointType, string exitPointSubType)
		{
			this.fromComponentID = fromComponentID;
			this.toComponentID = toComponentID;
			this.exitPointType = exitPointType;
			this.exitPointSubType = exitPointSubType;
			this.latestThreadAddId = latestThreadAddId;
			this.hashCodeCache = this.computeHashCode();
		}

		/// <summary>
		/// Builds a thread-fork link: target and exit type are null, which is the shape
		/// isCapturingThreadFork tests for.
		/// </summary>
		public ComponentLink(string fromComponentID, string latestThreadAddId)
		{
			this.fromComponentID = fromComponentID;
			this.toComponentID = null;
			this.exitPointType = null;
			this.exitPointSubType = null;
			this.latestThreadAddId = latestThreadAddId;
			this.hashCodeCache = this.computeHashCode();
		}

		/// <summary>
		/// Copies the cached hash rather than recomputing it, which holds because every field the
		/// hash depends on is copied as well.
		/// </summary>
		public ComponentLink(ComponentLink link)
		{
			this.fromComponentID = link.fromComponentID;
			this.toComponentID = link.toComponentID;
			this.latestThreadAddId = link.latestThreadAddId;
			this.exitPointType = link.exitPointType;
			this.exitPointSubType = link.exitPointSubType;
			this.hashCodeCache = link.hashCodeCache;
		}

		public virtual bool isCapturingThreadFork()
		{
			return this.latestThreadAddId != null && this.toComponentID == null && this.exitPointType == null;
		}

		public virtual string getLatestThreadAddId()
		{
			return this.latestThreadAddId;
		}

		public virtual void setLatestThreadAddId(string latestThreadAddId)
		{
			this.latestThreadAddId = latestThreadAddId;
			this.hashCodeCache = this.computeHashCode();
		}

		public virtual string getFromComponentID()
		{
			return this.fromComponentID;
		}

		public virtual string getToComponentID()
		{
			return this.toComponentID;
		}

		public virtual TransactionExitPointType? getExitPointType()
		{
			return this.exitPointType;
		}

		public virtual string getExitPointSubType()
		{
			return this.exitPointSubType;
		}

		/// <summary>
		/// Equality uses source, target, exit type and thread marker but not the subtype. The
		/// nullable exit types match only when both are null or both hold the same value; the
		/// HasValue check is needed because comparing GetValueOrDefault alone would treat null as
		/// equal to the enum's default.
		/// </summary>
		public override bool Equals(object o)
		{
			if (!(o is ComponentLink))
			{
				return false;
			}
			ComponentLink link = (ComponentLink)o;
            if (EqualsUtil.safeCompareStrings(this.fromComponentID, link.getFromComponentID()) && EqualsUtil.safeCompareStrings(this.toComponentID, link.toComponentID))
            {
                TransactionExitPointType? left = this.exitPointType;
                TransactionExitPointType? right = link.exitPointType;

                if (
                    left.GetValueOrDefault() == right.GetValueOrDefault() &&
                    left.HasValue == right.HasValue &&
                    EqualsUtil.safeCompareStrings(
                        this.latestThreadAddId,
                        link.latestThreadAddId))
                {
                    return true;
                }
            }
            return false;
		}

		public override int GetHashCode()
		{
			return this.hashCodeCache;
		}

		/// <summary>
		/// A 17/37 polynomial hash that skips null fields, so a link with only source "X" hashes to
		/// 37 * 17 + the hash of "X".
		/// </summary>
		private int computeHashCode()
		{
			int result = 17;
			if (this.fromComponentID != null)
			{
				result = 37 * result + this.fromComponentID.GetHashCode();
			}
			if (this.exitPointType.HasValue)
			{
				result = 37 * result + EnumHelper.getHashCode((int) this.exitPointType.Value);
			}
			if (this.toComponentID != null)
			{
				result = 37 * result + this.toComponentID.GetHashCode();
			}
			if (this.latestThreadAddId != null)
			{
				result = 37 * result + this.latestThreadAddId.GetHashCode();
			}
			return result;
		}

		/// <summary>
		/// Estimates a metric path segment's length as 30 plus the lengths of the source ID, exit
		/// type name, target ID and thread marker. For source "C1", target "C2", no exit type and
		/// no thread marker it gives 30 + 2 + 2 = 34.
		/// </summary>
		public virtual int getMetricSegmentLength()
		{
			int length = 30 + this.fromComponentID.Length + (this.exitPointType.HasValue ? EnumHelper.getName<TransactionExitPointType>((int) this.exitPointType.Value, this.exitPointType).Length : 0) + (this.toComponentID != null ? this.toComponentID.Length : 0);
			if (this.latestThreadAddId != null)
			{
				length += this.latestThreadAddId.Length;
			}
			return length;
		}

		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			buffer.Append("Component From[").Append(this.fromComponentID).Append("] Thread Chains [");
			if (this.latestThreadAddId != null)
			{
				buffer.Append(this.latestThreadAddId);
			}
			buffer.Append("], Exit Type [").Append(this.exitPointType).Append("] To [").Append(this.toComponentID).Append("]");
			return buffer.ToString();
		}
	}
}

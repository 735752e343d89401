/*
 * Carries one recorded lock-contention event as plain mutable fields: the owning thread and lock
 * names, start and end times, and the class, method and line number where it was seen. Each field
 * is read and written only through its own get/set pair, with no validation and no checks between
 * fields.
 */
using System;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{

	public class ContentionInfo : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private string threadOwner;
		private string lockName;
		private long startTime;
		/// <summary>
		/// An end time that was never set reads as -1, while startTime and lineNumber read as 0
		/// until they are set.
		/// </summary>
		private long endTime = -1;
		private string className;
		private string methodName;
		private int lineNumber;


		public ContentionInfo()
		{
		}

		public virtual string getThreadOwner()
		{
			return threadOwner;
		}

		public virtual void setThreadOwner(string threadOwner)
		{
			this.threadOwner = threadOwner;
		}

		public virtual long getStartTime()
		{
			return startTime;
		}

		public virtual void setStartTime(long startTime)
		{
			this.startTime = startTime;
		}

		public virtual long getEndTime()
		{
			return endTime;
		}

		public virtual void setEndTime(long endTime)
		{
			this.endTime = endTime;
		}

		public virtual string getLockName()
		{
			return lockName;
		}

		public virtual void setLockName(string lockName)
		{
			this.lockName = lockName;
		}

		public virtual string getClassName()
		{
			return className;
		}

		public virtual void setClassName(string className)
		{
			this.className = className;
		}

		public virtual string getMethodName()
		{
			return methodName;
		}

		public virtual void setMethodName(string methodName)
		{
			this.methodName = methodName;
		}

		public virtual int getLineNumber()
		{
			return lineNumber;
		}

		public virtual void setLineNumber(int lineNumber)
		{
			this.lineNumber = lineNumber;
		}
	}
}

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	/// <summary>
	/// Pairs a backend identity name with the string match that decides whether the condition
	/// applies.
	/// </summary>
	public class BackendDiscoveryCondition : APersistentObject
	{
		private const long serialVersionUID = 1L;
		private string identityName;

		private StringMatch match;

		public BackendDiscoveryCondition()
		{
		}

		/// <summary>
		/// Stores the match by reference. Only deepCopy clones it.
		/// </summary>
		public BackendDiscoveryCondition(string name, StringMatch match)
		{
			this.identityName = name;
			this.match = match;
		}

		/// <returns> the name for the backend identity this matcher applies to </returns>
		public virtual string getIdentityName()
		{
			return identityName;
		}

		/// <param name="identityName"> the name for the backend identity this matcher applies to </param>
		public virtual void setIdentityName(string identityName)
		{
			this.identityName = identityName;
		}

		/// <returns> the used match </returns>
		public virtual StringMatch getMatch()
		{
			return match;
		}

		/// <param name="match"> the match to use </param>
		public virtual void setMatch(StringMatch match)
		{
			this.match = match;
		}

		/// <summary>
		/// The match must be non-null, since it is dereferenced to clone it. The identity name is
		/// copied as is.
		/// </summary>
		public virtual void deepCopy(BackendDiscoveryCondition copy)
		{
			copy.setIdentityName(identityName);
			copy.setMatch(match.deepCopy());
		}

		public override string ToString()
		{
			// Calls match.ToString(), so the match must be set before this is logged.
			return " Backend Condition " + identityName + " match " + match.ToString();
		}
	}

}

/*
 * Pairs a name with a StringMatch and a disable flag, and prints all three in ToString.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System.Text;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class ErrorRedirectPage : APersistentObject, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;
		private string name;
		private StringMatch match;
		private bool disable;

		public ErrorRedirectPage() 
		{
		}

		/// <summary>
		/// disable is left false, so a page built this way starts out enabled.
		/// </summary>
		public ErrorRedirectPage(string name, StringMatch match) 
		{
			this.name = name;
			this.match = match;
		}

		public virtual string getName()
		{
			return this.name;
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}

		public virtual StringMatch getMatch()
		{
			return this.match;
		}

		public virtual void setMatch(StringMatch match)
		{
			this.match = match;
		}

		public virtual bool isDisable()
		{
			return this.disable;
		}

		public virtual void setDisable(bool disable)
		{
			this.disable = disable;
		}

		/// <summary>
		/// The name is wrapped in single quotes, for example ErrorRedirectPage{name='home',
		/// match=..., disable=False}.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ErrorRedirectPage");
			sb.Append("{name='").Append(name).Append('\'');
			sb.Append(", match=").Append(match);
			sb.Append(", disable=").Append(disable);
			sb.Append('}');
			return sb.ToString();
		}
	}
}

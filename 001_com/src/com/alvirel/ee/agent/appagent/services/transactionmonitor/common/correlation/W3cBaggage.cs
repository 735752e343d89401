/*
 * Splits one or more baggage header strings into key, value and property entries, and answers
 * lookups by key with the URL-decoded value. The create method cuts each string at every comma and
 * parses each piece, collecting all entries in one list in input order. Values are stored still
 * encoded and decoded only when valueFor finds a matching key.
 */
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.correlation
{
	/// <summary>
	/// Parses W3C baggage list members and looks up their decoded values.
	/// </summary>
	public class W3cBaggage
	{
		private readonly IList<ListMember> members;

		public static W3cBaggage create(string[] baggageStrings)
		{
			IList<ListMember> members = new List<ListMember>();

			foreach (string baggageString in baggageStrings)
			{
				string membersString = baggageString;
				while (true)
				{
					// For "a=1,b=2" the first pass parses "a=1", and the second finds no comma and
					// parses "b=2". An empty or blank piece, such as one after a trailing comma,
					// has no '=' and makes create throw.
					int subStringEndIndex = membersString.IndexOf(',');
					if (subStringEndIndex < 0)
					{
						members.Add(parseListMember(membersString));
						break;
					}
					members.Add(parseListMember(membersString.Substring(0, subStringEndIndex)));

					membersString = membersString.Substring(subStringEndIndex + 1);
				}
			}

			return new W3cBaggage(members);
		}

		private static W3cBaggage.ListMember parseListMember(string memberString)
		{
			string valuePropertyPair;
			string properties;
			int propertySeparatorIndex = memberString.IndexOf(';');
			if (propertySeparatorIndex < 0)
			{
				valuePropertyPair = memberString;
				properties = null;
			}
			else
			{
				valuePropertyPair = memberString.Substring(0, propertySeparatorIndex);
				// Properties keep their leading ';' and are not trimmed, unlike key and value.
				properties = memberString.Substring(propertySeparatorIndex);
			}

			int keyValueSeparatorIndex = valuePropertyPair.IndexOf('=');
			if (keyValueSeparatorIndex < 0)
			{
				throw new System.ArgumentException("No '=' found within " + memberString);
			}

			string key = valuePropertyPair.Substring(0, keyValueSeparatorIndex).Trim();
			string value = valuePropertyPair.Substring(keyValueSeparatorIndex + 1).Trim();

			return new ListMember(key, value, properties);
		}

		private class ListMember
		{
			internal readonly string key;
			internal readonly string encodedValue;
			internal readonly string properties;

			internal ListMember(string key, string encodedValue, string properties)
			{
				this.key = key;
				this.encodedValue = encodedValue;
				this.properties = properties;
			}
		}

		private W3cBaggage(IList<ListMember> members)
		{
			this.members = members;
		}

		public virtual string valueFor(string key)
		{
			try
			{
				ListMember member = null;
				foreach (ListMember listMember in members)
				{
					// There is no break, so when a key repeats, the last matching entry wins.
					if (listMember.key.Equals(key))
					{
						member = listMember;
					}
				}
				return member == null ? null : System.Web.HttpUtility.UrlDecode(member.encodedValue, System.Text.Encoding.UTF8);
			}
			catch (Exception)
			{
				// Any exception while decoding yields null, the same result as a missing key.
				return null;
			}
		}
	}
}

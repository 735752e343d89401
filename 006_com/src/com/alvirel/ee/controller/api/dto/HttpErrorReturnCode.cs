/*
 * Holds a named range of HTTP status codes, set by a lower and an upper bound, with one flag to
 * disable the range and one to capture the URL.
 */
using System;
using System.Text;

namespace com.alvirel.ee.controller.api.dto
{
	public class HttpErrorReturnCode : APersistentObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private string name;
		private int lowerBound;
		private int upperBound;
		private bool disable;
		private bool captureURL;

		/// <summary>
		/// Leaves name null, both bounds 0 and both flags false until the setters fill them.
		/// </summary>
		public HttpErrorReturnCode() : base()
		{
		}

		/// <summary>
		/// Bounds are stored as given; nothing here checks that lowerBound is at most upperBound.
		/// Both flags start false.
		/// </summary>
		public HttpErrorReturnCode(string name, int lowerBound, int upperBound) : base()
		{
			this.name = name;
			this.lowerBound = lowerBound;
			this.upperBound = upperBound;
		}
		public virtual string getName()
		{
			return name;
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}

		public virtual int getLowerBound()
		{
			return lowerBound;
		}

		public virtual void setLowerBound(int lowerBound)
		{
			this.lowerBound = lowerBound;
		}

		public virtual int getUpperBound()
		{
			return upperBound;
		}

		public virtual void setUpperBound(int upperBound)
		{
			this.upperBound = upperBound;
		}

		public virtual bool isCaptureURL()
		{
			return captureURL;
		}

		public virtual void setCaptureURL(bool captureURL)
		{
			this.captureURL = captureURL;
		}

		public override string ToString()
		{
			// For ("Server", 500, 599) with default flags this yields
			// HttpErrorReturnCode{name='Server', disabled=False, lowerBound=500, upperBound=599}.
			StringBuilder sb = new StringBuilder();
			sb.Append("HttpErrorReturnCode");
			sb.Append("{name='").Append(name).Append('\'');
			// The label reads "disabled" for the disable field, and captureURL is not printed at
			// all.
			sb.Append(", disabled=").Append(disable);
			sb.Append(", lowerBound=").Append(lowerBound);
			sb.Append(", upperBound=").Append(upperBound);
			sb.Append('}');

			return sb.ToString();
		}

		public virtual bool isDisable()
		{
			return disable;
		}

		public virtual void setDisable(bool disable)
		{
			this.disable = disable;
		}
	}
}

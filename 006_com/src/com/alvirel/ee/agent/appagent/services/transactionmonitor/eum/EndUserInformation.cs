/*
 * Holds end-user location and browser details parsed from a location cookie. setLocationCookie
 * splits the cookie and fills the fields only when it has exactly nine parts, and then marks the
 * instance valid. reset clears the cookie, the cached country-and-region text and the flag, but
 * leaves the parsed fields in place.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
	using StringUtils = com.alvirel.ee.util.stringop.ox;
	using StringSplitUtils = com.alvirel.ee.util.stringop.oo;
	using LocationInfo = AlviRel.Coordinator.Instrumentors.RemotingEntryInstrumentor.zl;
	using ServiceText = AlviRel.Coordinator.CoordinatorService.uf;

	public class EndUserInformation
	{
		/// <summary>
		/// Resets the state of this instance.
		/// </summary>
		public virtual void reset()
		{
			this.locationCookie = null;
			this.countryAndRegion = null;
			valid = false;
		}

		public virtual void setLocationCookie(string cookieValue)
		{
			this.locationCookie = cookieValue;
			if (!StringUtils.bw(locationCookie))
			{
				string[] cookieValues = StringSplitUtils.i(this.locationCookie, ServiceText.d(6, 1880731435, null));
				// Any other part count leaves valid and the earlier fields unchanged, though the
				// raw cookie is still stored.
				if (cookieValues.Length == 9)
				{
					this.country = cookieValues[0];
					this.region = cookieValues[1];
					this.info.City = cookieValues[2];
					this.latitude = cookieValues[3];
					this.longitude = cookieValues[4];
					this.info.Platform = cookieValues[8];
					this.zip = cookieValues[5];
					this.browserName = cookieValues[6];
					this.browserVersion = cookieValues[7];
					this.valid = true;
				}
			}
		}

		public virtual bool isValid()
		{
			return valid;
		}

		public virtual string getCountryAndRegion()
		{
			if (this.countryAndRegion == null)
			{
				// Relies on country being first and region second, with a one-character separator
				// between them: country "US" and region "CA" give length 5, the first five cookie
				// characters. It needs a valid cookie to be currently set, and the cached result
				// survives a new setLocationCookie until reset is called.
				this.countryAndRegion = this.locationCookie.Substring(0, this.country.Length + this.region.Length + 1);
			}

			return this.countryAndRegion;
		}

		public virtual string getCountry()
		{
			return country;
		}

		public virtual string getRegion()
		{
			return region;
		}

		public virtual string getCity()
		{
			return info.City;
		}

		public virtual string getLatitude()
		{
			return latitude;
		}

		public virtual string getLongitude()
		{
			return longitude;
		}

		public virtual string getZip()
		{
			return zip;
		}

		public virtual string getBrowserName()
		{
			return browserName;
		}

		public virtual string getBrowserVersion()
		{
			return browserVersion;
		}

		public virtual string getPlatform()
		{
			return info.Platform;
		}

		private string locationCookie;
		private bool valid;
		private readonly LocationInfo info = new LocationInfo();
		protected internal string country;
		protected internal string region;
		private string countryAndRegion;
		private string latitude;
		private string longitude;
		private string zip;
		private string browserName;
		private string browserVersion;
	}
}

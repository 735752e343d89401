/*
 * Supplies the en-US CultureInfo and creates it lazily on first access.
 */
using System;
using System.Globalization;

namespace com.alvirel.ee.util.culture {
    class CultureInfoRetriever
    {
		/// <summary>
		/// Lazy creates the culture once, even when threads access it concurrently.
		/// </summary>
		private static readonly Lazy<CultureInfo> _enUsCulture = new Lazy<CultureInfo>( () => InitEnUsCulture() );
		public static CultureInfo EnUsCulture {
			get	{ 
                return _enUsCulture.Value; 
            } 
        }

		private static CultureInfo InitEnUsCulture()
		{
			return CultureInfo.GetCultureInfo("en-US");
		}
    }
}

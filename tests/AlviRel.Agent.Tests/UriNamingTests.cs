using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.util;
using com.alvirel.ee.util.csspecific.collections;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Naming by URI: the "uri-length" scheme keeps the first or last N segments, or the listed
    /// segment numbers; no scheme, "full" or a count that is no positive number keeps the URI.
    /// </summary>
    public class UriNamingTests
    {
        private static string Apply(string uri, string scheme, string length)
        {
            ADMap<string, string> properties = new ADHashMap<string, string>();
            if (scheme != null)
            {
                properties.put("uri-length", scheme);
            }
            if (length != null)
            {
                properties.put("segment-length", length);
            }
            return UriOperations.applyNamingScheme(uri, properties);
        }

        [Theory]
        [InlineData("first-n-segments", "2", "/shop/cart")]
        [InlineData("first-n-segments", "9", "/shop/cart/items/42")]
        [InlineData("last-n-segments", "2", "/items/42")]
        [InlineData("segment-numbers", "3,1", "shop/items")]
        public void SchemesShortenTheUri(string scheme, string length, string expected)
        {
            Assert.Equal(expected, Apply("/shop/cart/items/42", scheme, length));
        }

        [Theory]
        [InlineData(null, "2")]
        [InlineData("full", "2")]
        [InlineData("first-n-segments", "0")]
        [InlineData("last-n-segments", "many")]
        public void OtherSettingsKeepTheUri(string scheme, string length)
        {
            Assert.Equal("/shop/cart/items/42", Apply("/shop/cart/items/42", scheme, length));
        }
    }
}

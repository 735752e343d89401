namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    /// <summary>
    /// Java's string concatenation of any values (null reads as "null").
    /// </summary>
    internal static class StringSupport
    {
        internal static string Concat(params object[] values)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (object value in values)
            {
                sb.Append(value == null ? "null" : value.ToString());
            }
            return sb.ToString();
        }
    }
}

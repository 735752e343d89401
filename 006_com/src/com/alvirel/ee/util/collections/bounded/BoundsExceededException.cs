/*
 * Exception carrying a reason message, with an optional inner exception, both passed straight to
 * Exception.
 */
using System;
namespace com.alvirel.ee.util.collections.bounded
{
	
	internal class BoundsExceededException:Exception
	{
		private const long serialVersionUID = 1L;
		
		internal BoundsExceededException(string reason):base(reason)
		{
		}
		
		internal BoundsExceededException(string reason, Exception e):base(reason, e)
		{
		}
	}
}

/*
 * st returns the ToString() of the value wd.c gives for the target. A null value or a thrown
 * exception yields null instead, and every exception is logged at Warn, with no once-only flag as
 * in the argument interceptors.
 */
using AlviRel.Agent.Interceptors.Reflectors;
using System;
namespace AlviRel.Agent.Interceptors.MongoDB
{
	internal class MongoPropertyValueInterceptor : gv
	{
		public override string sd()
		{
			return im.j(103471006, 5);
		}
		protected override string st(object target, object[] args)
		{
			object obj = null;
			string result;
			try
			{
				obj = com.alvirel.ee.agent.util.reflect.wd.c(target, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.yy.x(1288801997, 5L, 8), false);
				if (obj != null)
				{
					result = obj.ToString();
					return result;
				}
			}
			catch (Exception ex)
			{
				gq.l.Warn(com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.ee.w(607626439, 7) + ex);
			}
			result = null;
			return result;
		}
		public MongoPropertyValueInterceptor()
		{
		}
	}
}

/*
 * Two interceptor types. jj builds the exit-call detail text. It joins the operation, the method
 * name and the target's reflected value, then adds the formatted second argument. It passes that
 * text and two property pairs to the exit call. jm reads a list from the first argument and takes
 * a name from it, or uses a fallback string.
 */
using System;
using System.Collections;
using System.Text;

using AlviRel.Agent.Interceptors.Reflectors;

using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.configuration.identity;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    internal class jj : gq
    {
        public override String sd()
        {
            return im.j(103470718, 8, null);
        }
        protected internal override void p(hw state, Object target, String methodName, String operation, Object[] args, Exception exception, 
            Object returnValue, cc exitCall)
        {
            StringBuilder details = new StringBuilder();
            // pa's result is cast to tt outside the try block, so if pa returns anything else here
            // the cast throws before any detail is attached.
            tt reflector = (tt)pa(target);
            details.Append(operation + bi.w(methodName, 1031879352, 8, 18) + reflector.q);
            // There are two property pairs: the operation under cc.c, and the constant cc.m under
            // cc.p.
            cv[] properties = new cv[] { new cv(cc.c, operation), new cv(cc.p, cc.m) };
            try
            {
                // A call with fewer than two arguments throws here and is caught below, so the
                // details keep only the operation prefix.
                Object query = args[1];
                String queryText = query == null ? String.Empty : new gl(query).ToString();
                details.AppendFormat(im.j(103470224, 4, null), queryText);
                // Clearing the shared gq.c flag after a success lets the next failure log a
                // warning again.
                gq.c = false;
            }
            catch (Exception ex)
            {
                // The gq.c flag limits the noise. The first failure since the last success logs a
                // warning and sets the flag; later failures are only traced, and only when tracing
                // is on.
                if (!gq.c) { gq.l.Warn(@or.s(0, 1235657395, 'á') + ex); gq.c = true; }
                else if (gq.l.IsTraceEnabled) { gq.l.Trace(@or.s(0, 1235657395, 'P') + ex); }
            }

            // The text and properties are attached even when formatting the query failed.
            exitCall.ja(details.ToString());
            exitCall.vq(properties);
        }

    }


    internal class jm : gv
    {
        public override String sd()
        {
            return im.j(103471556, 6, null);
        }
        protected override String st(Object target, Object[] args)
        {
            Object result = null;
            try
            {
                // The list comes from args[0] through wd.c, and any result that is not an IList
                // becomes null.
                Object values = wd.c(args[0], ee.w(607626930, 1, null), false) as IList;
                // Element 1 is used only when there are at least two items. For example, a
                // two-item list gives the text of item [1], while a one-item or null list gives
                // the fallback string.
                String name = values is IList && (values as IList).Count > 1 ? (values as IList)[1].ToString() : ic.r(1004335568, 5, null);
                result = name;
            }
            catch (Exception ex)
            {
                // Any exception leaves result null, so the method returns null. This includes a
                // null element at index 1.
                gq.l.Warn(ee.w(607626440, 8, null) + ex);
            }

            return result as String;
        }
    }

}

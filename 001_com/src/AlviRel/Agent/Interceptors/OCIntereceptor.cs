/*
 * oc hooks calls into the transaction monitor. es does work only when the static switch is off,
 * the current monitor is a wm and the target yields a usable message. It then passes four values
 * from the id.pk context to e. mj forwards a state object and six context values to m. The helper
 * methods pick the message text and the first Exception among the arguments.
 */
using System;
using AlviRel.Agent.ManagedAPI;
using AlviRel.Agent.Interceptors.loggers;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.remoting;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures;
using com.alvirel.ee.agent.util.log4j;

namespace AlviRel.Agent.Interceptors
{
    internal partial class oc : oo, it, xl
    {
        public override String sd()
        {
            return xs.v(1179855718, 10L, typeof(bw.ku), 1);
        }

        /// <summary>
        /// Returns null on each early exit below; otherwise it returns whatever e gives for this
        /// call's context.
        /// </summary>
        public Object es(MethodExecutionEnv env)
        {
            // The static b switch turns off es for every instance at once.
            if (b)
            {
                return null;
            }

            wn monitor = TransactionMonitoringService.getTransactionMonitor().mos();
            // Only a wm monitor is handled, and any other monitor type ends the call here.
            if (!(monitor is wm))
                return null;

            // The message is taken from the instance env.This through sf, which delegates to
            // pg.qe, so no arguments are passed.
            Object message = this.sf(env.This, null);
            // An empty message, or one that qp accepts, stops the call here.
            if (string.IsNullOrEmpty(message as String) || qp((String)message))
                return null;
            // The context from id.pk is read as a tc. Four of its values, plus the transformation
            // context id, go to e.
            Object context = id.pk(env);
            return ((uk)this).e(
                (context as tc).bb(), (context as tc).bo(), (context as tc).bs(), (context as tc).br(), env.CurrentTransformationContextId);
        }

        public void mj(Object state, MethodExecutionEnv env)
        {
            // Uses the same context lookup as es, but forwards six tc values along with state to
            // m.
            Object context = id.pk(env);
            m(state, (context as tc).bb(), (context as tc).bo(), (context as tc).bs(), (context as tc).br(),
                (context as tc).bv(), (context as tc).bi(), env.CurrentTransformationContextId);
        }

        public String y
        {
            get
            {
                return xs.v(1179855727, 12L, typeof(vx), 8);
            }

        }

        public override int sz()
        {
            return -1;
        }

        public void oq()
        {

        }

        public override String si()
        {
            return ee.h(1988655719, 4, null);
        }

        protected internal override String sf(Object target, Object[] args)
        {
            return pg.qe(target);

        }

        /// <summary>
        /// Arguments are scanned in order and the first Exception instance is returned. Null comes
        /// back when none is found.
        /// </summary>
        protected internal override Exception y(Object target, String methodName, Object[] args, int index)
        {
            Object item;
            for (int i = 0, count = args.Length; i < count; i++)
            {
                item = args[i];
                if (item is Exception)
                    return item as Exception;
            }
            return null;
        }

        protected internal override String j(Object target, String methodName, Object[] args, int index)
        {
            Object message = String.Empty;
            // pp.d supplies the text. Null is returned both for an empty result and when pd.ko
            // accepts it, so callers only ever get non-empty strings that pd.ko rejects.
            message = pp.d(target, methodName, args, index);
            if (string.IsNullOrEmpty((string)message))
            {
                return null;
            }
            else if (pd.ko(message as string))
            {
                return null;
            }
            return (string)message;
        }

        /// <summary>
        /// The logger is created on first read and cached in k. Its name is nj.bz followed by a
        /// fixed suffix.
        /// </summary>
        private static NLog.Logger e
        {
            get
            {
                if (k == null)
                    k = NLog.LogManager.GetLogger(nj.bz + id.ll(682678588, 2, null));
                return k;
            }
        }


        /// <summary>
        /// b is backed by the static field a, so setting it affects every oc instance; es checks it
        /// first.
        /// </summary>
        public static Boolean b
        {
            get
            {
                bool disabled = a;
                return disabled;
            }


            set { a = value; }
        }

    }
}

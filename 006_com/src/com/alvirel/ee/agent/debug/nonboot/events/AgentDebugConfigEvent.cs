/*
 * Wraps an agent configuration or registration exchange as a debug event whose event object is a
 * string-keyed payload map. The config and node property accessors first check the event type,
 * then read or write that map. Node properties are a NameValuePair array stored in the map under
 * ps.ij, with a name-to-position index built lazily and cached in nodeIndexByName. setNodeProperty
 * keeps that index in step when it appends, and the setters for full update, flush, disable,
 * reregister, BT and match point config all go through setConfigProperty or setNodeProperty.
 */
using System;
using AlviRel.Utils.Wrappers;
using AlviRel.Utils.Collections;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.controller;
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.debug.nonboot.events
{
    public class AgentDebugConfigEvent : AgentDebugEventBase
    {
        private const long serialVersionUID = 3211240954574731526L;
        /// <summary>
        /// Returned by getSyncWaitTimeMillis for every instance, whether or not the event is sync.
        /// </summary>
        public const int SYNC_TIME_WAIT_MILLIS = 5000;

        /// <summary>
        /// Stays null until getNodeIndex first builds it from the payload's node array, and is
        /// reused after that.
        /// </summary>
        private ns<string, int?> nodeIndexByName;

        public static readonly string TYPE_AGENT_CONFIGURATION_RESPONSE = CustomExitPointDefinition.k(7L, 0, 543345502);
        public static readonly string TYPE_AGENT_CONFIGURATION_REQUEST = CustomExitPointDefinition.k(4L, 2, 543345460);
        public static readonly string TYPE_AGENT_REGISTRATION_RESPONSE = CustomExitPointDefinition.k(11L, 3, 543345420);
        public static readonly string TYPE_AGENT_REGISTRATION_REQUEST = CustomExitPointDefinition.k(13L, 6, 543345436);

        public static readonly string CONFIGURATION_UPDATE = CustomExitPointDefinition.k(7L, 2, 543345652);
        public static readonly string CONFIGURATION_UPDATE_SUCCESSFUL = CustomExitPointDefinition.k(3L, 8, 543345608);
        public static readonly string CONFIGURATION_UPDATE_FAILURE = CustomExitPointDefinition.k(15L, 4, 543345579);
        public static readonly string CONFIGURATION_UPDATE_APPLIED = CustomExitPointDefinition.k(13L, 2, 543345539);
        public static readonly string CONFIGURATION_UPDATE_APPLIED_SUCCESSFUL = CustomExitPointDefinition.k(0L, 2, 543345560);
        public static readonly string CONFIGURATION_UPDATE_APPLIED_FAILURE = CustomExitPointDefinition.k(0L, 0, 543345248);

        public static readonly string CONFIGURATION_CORRELATION_ID = CustomExitPointDefinition.k(3L, 5, 543345267);

        /// <summary>
        /// Holds the sync flag that the constructors set and that isSync and ToString read.
        /// </summary>
        private CloudResolver.zs syncHolder = new CloudResolver.zs();

        /// <summary>
        /// Events built from a raw payload map are sync, while the overload taking a
        /// ConfigurationNotificationPayload makes them not sync.
        /// </summary>
        public AgentDebugConfigEvent(string type, ns<string, object> payload) : base(type, payload)
        {
            setSync(true);
        }


        public AgentDebugConfigEvent(string type, ConfigurationNotificationPayload value) : base(type, value)
        {
            setSync(false);
        }

        private void setSync(bool sync)
        {
            syncHolder.j = sync;
        }

        public override bool isSync()
        {
            bool g = syncHolder.j;
            return g;
        }


        public override long getSyncWaitTimeMillis()
        {
            return SYNC_TIME_WAIT_MILLIS;
        }

        /// <summary>
        /// Sets fourteen config keys to -1L and one key to true, replacing any values already
        /// stored under them, and throws if the event is not a configuration request or response.
        /// </summary>
        public virtual void setFullConfigUpdateRequest()
        {
            setConfigProperty(wl.pj, -1L);
            setConfigProperty(ps.p, -1L);
            setConfigProperty(wl.ww, -1L);
            setConfigProperty(ps.z, -1L);
            setConfigProperty(wl.tv, -1L);
            setConfigProperty(wl.uz, -1L);
            setConfigProperty(ps.w, -1L);
            setConfigProperty(ps.b, -1L);
            setConfigProperty(ps.x, -1L);
            setConfigProperty(ps.m, -1L);
            setConfigProperty(wl.uj, -1L);
            setConfigProperty(wl.ul, -1L);

            setConfigProperty(ps.q, -1L);
            setConfigProperty(wl.ui, -1L);
            setConfigProperty(wl.r, true);
        }

        public virtual void setFlushAgent()
        {
            setConfigProperty(AgentDebugConstants.FLUSH_AGENT_STATE, true);
        }

        /// <summary>
        /// The flag is stored as text, so true becomes "True" and false becomes "False", and it
        /// goes in as a node property rather than a config property.
        /// </summary>
        public virtual void setDisableAgent(bool value)
        {
            setNodeProperty(uu.j, System.Convert.ToString(value));
        }

        public virtual void setReregisterAgent(bool value)
        {
            setConfigProperty(wl.k, System.Convert.ToString(value));
        }

        public virtual jx getBTConfigurations()
        {
            return (jx)getConfigProperty(wl.j);
        }

        /// <summary>
        /// A null argument leaves the payload untouched instead of storing null.
        /// </summary>
        public virtual void setBTConfiguration(jx btSLAConfig)
        {
            if (btSLAConfig == null)
            {
                return;
            }

            setConfigProperty(wl.j, btSLAConfig);
        }

        public virtual string getMatchPointConfigurations()
        {
            return (string)getConfigProperty(wl.c);
        }

        /// <summary>
        /// As with the BT setter, a null string is ignored rather than stored.
        /// </summary>
        public virtual void setMatchPointConfigurations(string matchPointXml)
        {
            if (matchPointXml == null)
            {
                return;
            }

            setConfigProperty(wl.c, matchPointXml);
        }

        /// <summary>
        /// Returns null when the name is not in the index; otherwise the position recorded there
        /// picks the pair out of the payload's node array.
        /// </summary>
        public virtual string getNodeProperty(string nodeKey)
        {
            ensureConfigurationEvent();
            if (((ko<string, int?>)getNodeIndex()).d(nodeKey))
            {
                int index = getNodeIndex().e(nodeKey).Value;
                return ((NameValuePair[])getNodeProperties().oo())[index].getValue();
            }

            return null;
        }

        /// <summary>
        /// Returns the value previously stored under nodeKey, or null when the name is new.
        /// </summary>
        public virtual string setNodeProperty(string nodeKey, string nodeValue)
        {
            ensureConfigurationEvent();
            NameValuePair b = new NameValuePair();
            b.setName(nodeKey);
            b.setValue(nodeValue);
            fw g = this.getOrCreateNodeProperties();
            NameValuePair[] j = (NameValuePair[])g.oo();
            string k = null;
            // An existing name keeps its slot, so the index needs no update and only the pair in
            // that slot is swapped for the new one.
            if (((ko<string, int?>)getNodeIndex()).d(nodeKey))
            {
                int l = getNodeIndex().e(nodeKey).Value;
                k = j[l].getValue();
                j[l] = b;
            }
            else
            {
                NameValuePair[] m;
                // With no array yet, a one-slot array is made; otherwise the array is copied one
                // longer. For example, a 2-element array becomes length 3, the new pair goes in
                // slot 2, and the index records nodeKey at 2.
                if (j == null)
                {
                    m = new NameValuePair[1];
                }
                else
                {
                    m = appendSlot(j);
                }

                m[m.Length - 1] = b;
                // The grown array is a new object, so it is handed back to g; filling m alone
                // would leave the stored array unchanged.
                g.qv(m);
                getNodeIndex().t(nodeKey, m.Length - 1);
            }


            return k;
        }

        /// <summary>
        /// The extra last slot is left null for the caller to fill.
        /// </summary>
        private static NameValuePair[] appendSlot(NameValuePair[] b)
        {
            NameValuePair[] g = new NameValuePair[b.Length + 1];
            for (int j = 0; j < b.Length; j++)
            {
                g[j] = b[j];
            }

            return g;
        }


        /// <summary>
        /// Checks the event type before touching the payload, so registration events throw here
        /// even though hasPayload accepts them.
        /// </summary>
        public virtual object getConfigProperty(string configKey)
        {
            ensureConfigurationEvent();
            return getPayload().e(configKey);
        }


        /// <summary>
        /// Returns whatever the payload's t call returns for the key, after the same event type
        /// check as the getter.
        /// </summary>
        public virtual object setConfigProperty(string configKey, object configValue)
        {
            ensureConfigurationEvent();
            return getPayload().t(configKey, configValue);
        }


        /// <summary>
        /// Throws ArgumentException with the event type appended for any type other than the four
        /// TYPE_AGENT_* types.
        /// </summary>
        public virtual nv<string, object> getPayload()
        {
            if (hasPayload())
            {
                return (nv<string, object>)getEventObject();
            }

            throw new System.ArgumentException(CustomActivityNamingRule.u(7L, 8, 1655672458, 8L) + getEventType());
        }


        /// <summary>
        /// Only the four agent configuration and registration types carry a payload map.
        /// </summary>
        public virtual bool hasPayload()
        {
            if (getEventType().Equals(TYPE_AGENT_CONFIGURATION_RESPONSE))
            {
                return true;
            }
            if (getEventType().Equals(TYPE_AGENT_CONFIGURATION_REQUEST))
            {
                return true;
            }
            if (getEventType().Equals(TYPE_AGENT_REGISTRATION_RESPONSE))
            {
                return true;
            }

            return getEventType().Equals(TYPE_AGENT_REGISTRATION_REQUEST);
        }

        /// <summary>
        /// Joins seven pieces: fixed text placed around the sync flag, the event type and the event
        /// object.
        /// </summary>
        public override string ToString()
        {
            object[] b = new object[7];
            b[0] = AlviRel.Coordinator.CoordinatorService.uf.d(5, 1880723652, null);
            b[1] = syncHolder.j;
            b[2] = br.s(2, 27, 8, 1011680052);
            b[3] = getEventType();
            b[4] = br.s(5, 16, 10, 1011694206);
            b[5] = getEventObject();
            b[6] = ErrorConfiguration.j(2, 847563450, typeof(ParameterMatchType), '·');
            return string.Concat(b);
        }

        /// <summary>
        /// Narrower than hasPayload, because only the configuration request and response pass.
        /// </summary>
        private void ensureConfigurationEvent()
        {
            if (getEventType().Equals(TYPE_AGENT_CONFIGURATION_RESPONSE))
            {
                return;
            }
            if (getEventType().Equals(TYPE_AGENT_CONFIGURATION_REQUEST))
            {
                return;
            }

            throw new System.ArgumentException(CustomActivityNamingRule.u(6L, 2, 1655672448, 11L) + getEventType());
        }

        /// <summary>
        /// Creates and stores a new holder the first time node properties are written, so
        /// setNodeProperty always has one to work on.
        /// </summary>
        private fw getOrCreateNodeProperties()
        {
            nv<string, object> g = getPayload();
            fw j = (fw)g.e(ps.ij);
            if (j == null)
            {
                j = new fw();
                j.qt(vv.mv());
                g.t(ps.ij, j);
            }

            return j;
        }

        /// <summary>
        /// Unlike getOrCreateNodeProperties, this can return null; getNodeProperty only uses it
        /// after the index lookup for the name succeeds.
        /// </summary>
        private fw getNodeProperties()
        {
            nv<string, object> b = getPayload();
            return (fw)b.e(ps.ij);
        }

        /// <summary>
        /// Positions match the array slots at the time the index is built; since the index is built
        /// only once, later changes stay matched only when they go through setNodeProperty.
        /// </summary>
        private ns<string, int?> getNodeIndex()
        {
            if (nodeIndexByName == null)
            {
                nodeIndexByName = new gc<string, int?>();
                fw b = (fw)getPayload().e(ps.ij);
                if (b != null && b.oo() != null)
                {
                    NameValuePair[] g = (NameValuePair[])b.oo();
                    for (int j = 0; j < g.Length; j++)
                    {
                        nodeIndexByName.t(g[j].getName(), j);
                    }
                }
            }

            return nodeIndexByName;
        }
    }
}

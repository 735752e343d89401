/*
 * Names one HTTP request parameter together with its display name and an analytics type conversion
 * setting. A copy method duplicates the name pair.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class HTTPRequestParameter : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private string name;

        private string displayName;

        private AnalyticsBTTypeConversionPersistenceConfig analyticsTypeConfig;



        public HTTPRequestParameter()
        {
        }


        public HTTPRequestParameter(string name, string displayName)
        {
            this.name = name;
            this.displayName = displayName;
        }


        /// <summary>
        /// Copies only name and displayName into a new object, so analyticsTypeConfig is null in
        /// the copy. The strings need no deeper copy because they are immutable.
        /// </summary>
        public virtual HTTPRequestParameter deepCopy()
        {
            HTTPRequestParameter httprequestParameter = new HTTPRequestParameter();
            httprequestParameter.setName(this.getName());
            httprequestParameter.setDisplayName(this.getDisplayName());
            return httprequestParameter;
        }


        public virtual string getName()
        {
            return this.name;
        }


        public virtual void setName(string name)
        {
            this.name = name;
        }


        public virtual string getDisplayName()
        {
            return this.displayName;
        }


        public virtual void setDisplayName(string displayName)
        {
            this.displayName = displayName;
        }

        public virtual AnalyticsBTTypeConversionPersistenceConfig getAnalyticsTypeConfig()
        {
            return this.analyticsTypeConfig;
        }

        public virtual void setAnalyticsTypeConfig(AnalyticsBTTypeConversionPersistenceConfig analyticsTypeConfig)
        {
            this.analyticsTypeConfig = analyticsTypeConfig;
        }

    }
}

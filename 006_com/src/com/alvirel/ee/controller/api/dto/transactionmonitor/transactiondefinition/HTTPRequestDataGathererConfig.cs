/*
 * Describes which parts of an HTTP request to gather. Named request parameters, cookie names,
 * session keys and headers are held as arrays. Three on/off flags cover the URL, the session id
 * and the user principal, and an expression string applies to the user principal. The accessors
 * only store and return these values, and ToString renders them as text.
 */
using com.alvirel.ee.util.collections;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class HTTPRequestDataGathererConfig : ADataGathererConfig, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private HTTPRequestParameter[] requestParameters;

        private bool gatherURL;

        private bool gatherSessionId;

        private bool gatherUserPrincipal;

        private string[] cookieNames;

        private string[] sessionKeys;

        private string[] headers;

        private string userPrincipalEvalExpression;

        public virtual string getUserPrincipalEvalExpression()
        {
            return this.userPrincipalEvalExpression;
        }

        public virtual void setUserPrincipalEvalExpression(string userPrincipalEvalExpression)
        {
            this.userPrincipalEvalExpression = userPrincipalEvalExpression;
        }


        public virtual HTTPRequestParameter[] getRequestParameters()
        {
            return this.requestParameters;
        }


        /// <summary>
        /// params lets callers pass parameters one by one or as an array. The array is kept by
        /// reference, not copied, and the cookie, session key and header setters work the same way.
        /// </summary>
        public virtual void setRequestParameters(params HTTPRequestParameter[] requestParameters)
        {
            this.requestParameters = requestParameters;
        }


        public virtual bool isGatherURL()
        {
            return this.gatherURL;
        }


        public virtual void setGatherURL(bool gatherURL)
        {
            this.gatherURL = gatherURL;
        }


        public virtual bool isGatherSessionId()
        {
            return this.gatherSessionId;
        }


        public virtual void setGatherSessionId(bool gatherSessionId)
        {
            this.gatherSessionId = gatherSessionId;
        }


        public virtual bool isGatherUserPrincipal()
        {
            return this.gatherUserPrincipal;
        }


        public virtual void setGatherUserPrincipal(bool gatherUserPrincipal)
        {
            this.gatherUserPrincipal = gatherUserPrincipal;
        }


        public virtual string[] getCookieNames()
        {
            return this.cookieNames;
        }


        public virtual void setCookieNames(params string[] cookieNames)
        {
            this.cookieNames = cookieNames;
        }

        public virtual string[] getSessionKeys()
        {
            return this.sessionKeys;
        }


        public virtual void setSessionKeys(params string[] sessionKeys)
        {
            this.sessionKeys = sessionKeys;
        }


        public virtual string[] getHeaders()
        {
            return this.headers;
        }


        public virtual void setHeaders(params string[] headers)
        {
            this.headers = headers;
        }


        /// <summary>
        /// gatherSessionId is left out of this text. The array fields are rendered through
        /// CollectionHelper.arrayToString, and the expression is wrapped in single quotes.
        /// </summary>
        public override string ToString()
        {
            return "HTTPRequestDataGathererConfig{requestParameters=" + CollectionHelper.arrayToString<HTTPRequestParameter>(this.requestParameters) + ", gatherURL=" + this.gatherURL.ToString() + ", gatherUserPrincipal=" + this.gatherUserPrincipal.ToString() + ", cookieNames=" + CollectionHelper.arrayToString<string>(this.cookieNames) + ", sessionKeys=" + CollectionHelper.arrayToString<string>(this.sessionKeys) + ", headers=" + CollectionHelper.arrayToString<string>(this.headers) + ", userPrincipalEvalExpression='" + this.userPrincipalEvalExpression + "'}";
        }
    }
}

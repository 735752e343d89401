/*
 * Decides whether a SOAP request satisfies a web-service match rule by checking service name, WSDL
 * port and operation name, in that order. A criterion the rule leaves null is skipped. A criterion
 * that is set must match its request field, and one mismatch ends the check with false. A mutable
 * flag, created false in matchPayLoad, is set by each criterion that matches, so a rule with no
 * criteria yields NO_MATCH.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices;
using com.alvirel.ee.util.csspecific.mutable;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices{
    public class WebServiceMatcher : IMatchPointRuleMatcher {

        public virtual TransactionMatchType? matchPayLoad(IMatchPointPayload payLoad, IMatchPointRule matchRule, String definitionName, bool isExcludeRule) {
            ADBoolean match = new ADBoolean(false);
            // These casts sit outside the try block, so a payload or rule of another type throws
            // InvalidCastException instead of giving NO_MATCH.
            SOAPPayload soapRequest = (SOAPPayload) payLoad;
            WebServiceMatchRule webServiceMatchRule = (WebServiceMatchRule) matchRule;
            return matchWebService(soapRequest, webServiceMatchRule, match) ? TransactionMatchType.MATCH : TransactionMatchType.NO_MATCH;
        }

        /// <summary>
        /// Example: a rule with name Orders, operation Get and a null port gives true against a
        /// request for Orders with operation Get. A request operation of Put fails the third step
        /// and gives false, even though the flag is already set. Any exception thrown by a
        /// criterion also yields false.
        /// </summary>
        public virtual bool matchWebService(SOAPPayload soapRequest, WebServiceMatchRule webServiceMatchRule, ADBoolean match) {
            try {
                if (!matchWebServiceName(soapRequest, webServiceMatchRule, match)) {
                    return false;
                }
                if (!matchWebServicePort(soapRequest, webServiceMatchRule, match)) {
                    return false;
                }
                if (!matchWebServiceOperation(soapRequest, webServiceMatchRule, match)) {
                    return false;
                }

            }
            catch (Exception) {
                return false;
            }
            // Every set criterion passed to get here, but the flag is true only if one of them
            // matched or the caller passed it in already true.
            return match.get();
        }

        private bool matchWebServiceName(SOAPPayload soapRequest, WebServiceMatchRule webServiceMatchRule, ADBoolean match) {

            if (webServiceMatchRule.getWebServiceName() != null) {
                if (!webServiceMatchRule.getWebServiceName().matchString(soapRequest.getWebServiceName())) {
                    return false;
                }
                match.set(true);


            }
            return true;
        }

        private bool matchWebServicePort(SOAPPayload soapRequest, WebServiceMatchRule webServiceMatchRule, ADBoolean match) {
            if (webServiceMatchRule.getWebServicePort() != null) {
                if (!webServiceMatchRule.getWebServicePort().matchString(soapRequest.getWSDLPort())) {
                    return false;
                }
                match.set(true);


            }
            return true;
        }

        private bool matchWebServiceOperation(SOAPPayload soapRequest, WebServiceMatchRule webServiceMatchRule, ADBoolean match) {


            if (webServiceMatchRule.getOperationName() != null) {
                if (!webServiceMatchRule.getOperationName().matchString(soapRequest.getOperationName())) {
                    return false;
                }
                match.set(true);


            }
            return true;
        }
    }
}

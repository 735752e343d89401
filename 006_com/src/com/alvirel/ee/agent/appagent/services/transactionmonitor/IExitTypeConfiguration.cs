/*
 * Answers naming questions for exit calls: whether subtype naming is off, and, for a possibly null
 * exit type plus subtype string, whether it is generic and what name applies.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
	public interface IExitTypeConfiguration
    {
        bool isDisableSubtypeNaming();

        bool isGenericExitType(TransactionExitPointType? exitType, System.String exitSubtype);

        System.String getExitTypeName(TransactionExitPointType? exitType, System.String exitSubtype);
    }
}

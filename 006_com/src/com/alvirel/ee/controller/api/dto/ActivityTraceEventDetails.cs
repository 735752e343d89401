/*
 * Event details for activity traces: on top of the name/value event data kept by EventDetails, it
 * holds separate name/value arrays for code paths and business transactions.
 */
namespace com.alvirel.ee.controller.api.dto
{


using System;
[Serializable]
internal class ActivityTraceEventDetails : EventDetails
{
    private new const long serialVersionUID = 1L;

    private NameValuePair[] codePaths;
    private NameValuePair[] businessTransactions;

    public ActivityTraceEventDetails()
    {
    }

    /// <summary>
    /// Passes the raw event data to EventDetails; codePaths and businessTransactions stay null
    /// until their setters run.
    /// </summary>
    public ActivityTraceEventDetails(NameValuePair[] eventData) : base(eventData)
    {
    }

    public virtual NameValuePair[] getCodePaths()
    {
        return codePaths;
    }

    public virtual void setCodePaths(NameValuePair[] codePaths)
    {
        this.codePaths = codePaths;
    }

    public virtual NameValuePair[] getBusinessTransactions()
    {
        return businessTransactions;
    }

    public virtual void setBusinessTransactions(NameValuePair[] businessTransactions)
    {
        this.businessTransactions = businessTransactions;
    }
}
}

/*
 * Event details for an alert: the rule name, a time interval in minutes, and the conditions that
 * fired. The conditions can be held in the older flat TriggeredCondition array, in one
 * AggregationScopeTriggeredConditions object, or in both.
 */
namespace com.alvirel.ee.controller.api.dto
{


using System;
[Serializable]
internal class AlertEventDetails : EventDetails
{
    private new const long serialVersionUID = 1L;

    private string ruleName;
    private int timeIntervalMinutes;
    /// <summary>
    /// Marked Obsolete. It and conditions are set separately and neither setter fills in the other,
    /// so a reader has to check both.
    /// </summary>
    [Obsolete]
    private TriggeredCondition[] triggeredConditions;
    private AggregationScopeTriggeredConditions conditions;

    public AlertEventDetails()
    {
    }

    /// <summary>
    /// Only the base event data is set; ruleName and both condition fields stay null and the
    /// interval stays 0.
    /// </summary>
    public AlertEventDetails(NameValuePair[] eventDetails) : base(eventDetails)
    {
    }



    public virtual string getRuleName()
    {
        return ruleName;
    }

    public virtual void setRuleName(string ruleName)
    {
        this.ruleName = ruleName;
    }

    public virtual int getTimeIntervalMinutes()
    {
        return timeIntervalMinutes;
    }

    public virtual void setTimeIntervalMinutes(int timeIntervalMinutes)
    {
        this.timeIntervalMinutes = timeIntervalMinutes;
    }

    public virtual TriggeredCondition[] getTriggeredConditions()
    {
        return triggeredConditions;
    }

    public virtual void setTriggeredConditions(TriggeredCondition[] triggeredConditions)
    {
        this.triggeredConditions = triggeredConditions;
    }

    public virtual void setConditions(AggregationScopeTriggeredConditions conditions)
    {
        this.conditions = conditions;
    }

    public virtual AggregationScopeTriggeredConditions getConditions()
    {
        return conditions;
    }
}
}

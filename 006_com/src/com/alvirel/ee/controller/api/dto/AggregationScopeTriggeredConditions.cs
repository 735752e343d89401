/*
 * Groups the triggered conditions of one scope with the entity definition and JMX pool name they
 * belong to.
 */
namespace com.alvirel.ee.controller.api.dto
{


using System;

// new model of sending out the triggering alerts
[Serializable]
internal class AggregationScopeTriggeredConditions
{
    private EntityDefinition entityDefinition;
    private string jmxPoolName;
    /// <summary>
    /// Stored by reference and null until set; the setters neither copy nor check anything, so
    /// readers see null when no conditions were supplied.
    /// </summary>
    private TriggeredCondition[] conditions;

    public virtual EntityDefinition getEntityDefinition()
    {
        return entityDefinition;
    }

    public virtual void setEntityDefinition(EntityDefinition entityDefinition)
    {
        this.entityDefinition = entityDefinition;
    }

    public virtual string getJmxPoolName()
    {
        return jmxPoolName;
    }

    public virtual void setJmxPoolName(string jmxPoolName)
    {
        this.jmxPoolName = jmxPoolName;
    }

    public virtual TriggeredCondition[] getConditions()
    {
        return conditions;
    }

    public virtual void setConditions(TriggeredCondition[] conditions)
    {
        this.conditions = conditions;
    }
}
}

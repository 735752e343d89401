/*
 * Lists three correlation field choices: None, Extension and Label.
 */
namespace AlviRel.Agent.Interceptors.Reflectors
{
    public enum CorrelationFields
    {
        None,
        Extension,
        Label
    }
}

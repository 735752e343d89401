/*
 * Classifies operation result messages, with a PositiveAcknowledgement kind alongside the severity
 * levels.
 */
namespace AlviRel.Infrastructure.Common
{
    public enum OperationResultMessageType
    {
        Information,
        Warning,
        Error,
        PositiveAcknowledgement
    }
}

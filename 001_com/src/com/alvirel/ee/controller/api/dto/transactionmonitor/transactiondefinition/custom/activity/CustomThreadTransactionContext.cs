namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity
{
    /// <summary>
    /// Context shared by custom thread and activity transactions: an asynchronous custom call
    /// reports under this exit point type.
    /// </summary>
    public class CustomThreadTransactionContext
    {
        public const TransactionExitPointType ACTIVITY_EXIT_POINT_TYPE = TransactionExitPointType.CUSTOM_ASYNC;
    }
}

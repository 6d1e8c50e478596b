namespace Orx.Core.Domain.Transactions
{
    /// <summary>
    /// Transaction service interface
    /// </summary>
    public interface ITransactionService
    {
        /// <summary>
        /// Process transaction
        /// </summary>
        /// <param name="transaction">Transaction object</param>
        /// <param name="transactionContext">If transaction has context</param>
        void Process(ITransaction transaction, ITransactionContext transactionContext = null);
    }
}

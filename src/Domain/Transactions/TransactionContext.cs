/*
 * Carries the mission card played, if any, into a transaction run.
 */
namespace Orx.Core.Domain.Transactions
{
  public class TransactionContext : ITransactionContext
  {
    public MissionCard MissionCardPlayed { get; }

    public TransactionContext(MissionCard missionCardPlayed)
    {
      MissionCardPlayed = missionCardPlayed;
    }
  }
}

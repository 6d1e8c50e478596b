namespace Orx.Core.Domain.Units.BossFinal
{
    /// <summary>
    /// The states of the final boss.
    /// </summary>
    public enum BossFinalStateCode
    {
        Sleeping,
        SittingInCastle,
        Aggression,
        Calm
    }
}

namespace Orx.Core.Domain.Interfaces
{
    /// <summary>
    /// A target that a healer can lock on and heal.
    /// </summary>
    public interface IHealTarget : ITarget, IAliveEntity
    {
    }
}

/*
 * Exposes an entity's cooldown length in seconds and the remaining time.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface ICooldownProvider : IEntity
    {
        float CooldownSec { get; }
        float TimeLeft { get; }
    }
}

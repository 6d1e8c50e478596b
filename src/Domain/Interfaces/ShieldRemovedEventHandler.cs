
/*
 * Argument-less handler signature for a shield removal notification.
 */
namespace Orx.Core.Domain.Interfaces
{
    public delegate void ShieldRemovedEventHandler();
}

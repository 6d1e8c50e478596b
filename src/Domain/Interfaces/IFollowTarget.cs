/*
 * A target contract that adds no members of its own.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IFollowTarget : ITarget
    {
    }
}

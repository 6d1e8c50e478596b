/*
 * A marker interface with no members and no base contracts.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IStructure
    {
    }
}

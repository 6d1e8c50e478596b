/*
 * Lets an entity be given a commander identified by a string code.
 */
using Orx.Core.Domain.Contracts;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithCommander
    {
        void AddCommander(string commanderCode);
    }

}

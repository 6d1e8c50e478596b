/*
 * Adds buffs from buff data and removes them by group code, raises added and removed events, and
 * lists area buff codes.
 */
using Orx.Core.Domain.Buffs;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithBuffs
    {
        event BuffEventHandler OnBuffAdded;
        event BuffEventHandler OnBuffRemoved;
        string[] AreaBuffCodes { get; }
        void AddBuff(IBuffData buffData);
        void RemoveBuff(string buffGroupCode);
    }
}

/*
 * Declares a buff's descriptive data, which IBuffFactory turns into a live IBuff for an entity.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buffs
{
    public interface IBuffData
    {
        string Code { get; }

        BuffType BuffType { get; }

        BuffStackMode StackMode { get; }

        string BuffGroupCode { get; }
        int? SinglePriority { get; }
    }
}

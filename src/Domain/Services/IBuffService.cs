/*
 * Holds mission buffs: buff data is added one item at a time, removed by group code, and read back
 * as a list.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers.CampaignConsumers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using System.Collections.Generic;
using Orx.Core.Domain.Buffs;

namespace Orx.Core.Domain.Services
{
    public interface IBuffService
    {
        void Add(IBuffData buffData);
        void RemoveGroup(string buffGroupCode);
        List<IBuffData> MissionBuffs { get; }
    }
}

/*
 * Resolves a commander's buff and its group from game data, and keeps the buff's perk code for a
 * NeuroCommanderBuff to apply to the given entity.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class NeuroCommanderBuffData : IBuffData
    {
        private readonly BuffModel _buffModel;
        public string Code => _buffModel.Code;
        public BuffType BuffType => BuffType.NeuroCommanderBuff;
        public BuffStackMode StackMode { get; }
        public string BuffGroupCode { get; }
        public int? SinglePriority => _buffModel.SinglePriority;
        public IEntityWithPerks Entity { get; }
        public string NeuroPerkCode { get;  }

        public NeuroCommanderBuffData(IEntityWithPerks entity, CommanderModel commanderModel, IGameDataManager gameDataManager)
        {
            Entity = entity;
            var buff = gameDataManager.Buffs.GetItem(commanderModel.BuffCode);
            // The group comes from the game data's group table, keyed by the buff's group code,
            // and supplies the group code and stack mode.
            var buffGroup = gameDataManager.BuffGroups[buff.BuffGroupCode];
            NeuroPerkCode = buff.PerkCode;
            BuffGroupCode = buffGroup.Code;
            StackMode = buffGroup.StackMode;
            _buffModel = buff;
        }
    }
}

/*
 * Resolves a commander's buff and its group from game data for a given camp. It parses the buff's
 * settings into the action condition type and the event count that a CommanderBuff waits for.
 */
using System;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class CommanderBuffData : IBuffData
    {
        public string Code => BuffModel.Code;
        public BuffType BuffType => BuffType.CommanderBuff;
        public BuffStackMode StackMode { get; }
        public string BuffGroupCode { get; }
        public string CommanderCardCode { get; }
        public int? SinglePriority => throw new NotSupportedException();

        public IWarriorCamp Camp { get; }
        public CommanderModel CommanderModel { get; }
        public BuffModel BuffModel { get; }

        /// <summary>
        /// Settable after construction, but CommanderBuff reads it again in Dispose to pick the
        /// handler to remove, so it must not change once a buff is built from it.
        /// </summary>
        public BuffActionConditionType BuffActionConditionType { get; set; }

        public int BuffActionConditionCounter { get; set; }

        public CommanderBuffData(IWarriorCamp camp, CommanderModel commanderModel, IGameDataManager gameDataManager)
        {
            Camp = camp;
            CommanderModel = commanderModel;
            CommanderCardCode = commanderModel.CardCode;

            var buff = gameDataManager.Buffs.GetItem(CommanderModel.BuffCode);
            var buffGroup = gameDataManager.BuffGroups[buff.BuffGroupCode];

            BuffGroupCode = buffGroup.Code;
            StackMode = buffGroup.StackMode;
            BuffModel = buff;

            // Enum.Parse matches the setting text against the enum names and throws on an unknown
            // name; int.Parse throws on text that is not an integer.
            BuffActionConditionType = (BuffActionConditionType)Enum.Parse(typeof(BuffActionConditionType),buff.Settings["BuffActionConditionType"]);
            BuffActionConditionCounter = int.Parse(buff.Settings["BuffActionConditionCounter"]);
        }
    }
}

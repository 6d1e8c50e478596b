/*
 * Resolves a commander's buff and its group from game data for a camp, and parses the percent of
 * nearby camps' attributes that a RecruiterCommanderBuff passes on.
 */
using System;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class RecruiterCommanderBuffData : IBuffData
    {
        private readonly BuffModel _buffModel;
        public string Code => _buffModel.Code;
        public BuffType BuffType => BuffType.RecruiterCommanderBuff;
        public BuffStackMode StackMode { get; }
        public string BuffGroupCode { get; }
        public int? SinglePriority => throw new NotSupportedException();
        public Camp Camp { get; }
        public int CombinerPercent { get; }

        public RecruiterCommanderBuffData(Camp camp, CommanderModel commanderModel, IGameDataManager gameDataManager)
        {
            Camp = camp;
            var buff = gameDataManager.Buffs.GetItem(commanderModel.BuffCode);
            var buffGroup = gameDataManager.BuffGroups[buff.BuffGroupCode];
            // The settings must hold an integer under this key, since int.Parse throws on other
            // text; the buff divides the value by 100.
            CombinerPercent = int.Parse(buff.Settings["CombinePercent"]);
            BuffGroupCode = buffGroup.Code;
            StackMode = buffGroup.StackMode;
            _buffModel = buff;
        }
    }
}

/*
 * Holds a shadow amulet buff's model, its group looked up in game data, and the code of the buff
 * the amulet grants.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class ShadowAmuletBuffData : IBuffData
    {
        private readonly BuffModel _model;
        private readonly BuffGroupModel _buffType;

        public string Code => _model.Code;
        public BuffType BuffType => BuffType.ShadowAmulet;
        public BuffStackMode StackMode => _buffType.StackMode;
        public string BuffGroupCode => _buffType.Code;
        public int? SinglePriority => _model.SinglePriority;
        public string BuffToUseCode { get; }

        public ShadowAmuletBuffData(BuffModel buffModel, IGameDataManager gameDataManager)
        {
            _model = buffModel;
            _buffType = gameDataManager.BuffGroups[_model.BuffGroupCode];
            // The model's settings must carry this key; ShadowAmuletBuff resolves the code into a
            // buff model.
            BuffToUseCode = _model.Settings["BuffToUseCode"];
        }
    }
}

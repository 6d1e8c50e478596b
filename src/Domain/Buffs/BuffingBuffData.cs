/*
 * Gives a BuffingBuff its BuffModel, with stack mode and group code taken from the model's group
 * and the type fixed to BuffingBuff.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class BuffingBuffData : IBuffData
    {
        private readonly BuffModel _model;

        public string Code => _model.Code;
        public BuffType BuffType => BuffType.BuffingBuff;
        public BuffStackMode StackMode => _model.BuffGroupModel.StackMode;
        public string BuffGroupCode => _model.BuffGroupModel.Code;
        public int? SinglePriority => _model.SinglePriority;
        public BuffModel Model => _model;

        /// <summary>
        /// Looks the model up by code in game data, then passes it to the model constructor.
        /// </summary>
        public BuffingBuffData(string buffCode, IGameDataManager gameDataManager)
            : this(gameDataManager.Buffs.GetItem(buffCode))
        {
        }

        public BuffingBuffData(BuffModel buffModel)
        {
            _model = buffModel;
        }
    }
}

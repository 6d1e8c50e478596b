/*
 * Wraps a buff model looked up by code. It exposes stack mode and group code from the model's
 * group and hands the whole model to InsuranceBuff for its settings.
 */
namespace Orx.Core.Domain.Buffs
{
    using Orx.Core.Domain.Enums;
    using Orx.Core.GameData;
    using Orx.Core.GameData.Enums;
    using Orx.Core.GameData.Models;

    public class InsuranceBuffData : IBuffData
    {
        private readonly BuffModel _model;

        /// <inheritdoc />
        public string Code => _model.Code;

        /// <inheritdoc />
        public BuffType BuffType => BuffType.Insurance;

        /// <inheritdoc />
        public BuffStackMode StackMode => _model.BuffGroupModel.StackMode;

        /// <inheritdoc />
        public string BuffGroupCode => _model.BuffGroupModel.Code;

        /// <inheritdoc />
        public int? SinglePriority => _model.SinglePriority;

        public BuffModel Model => _model;

        public InsuranceBuffData(string buffCode, IGameDataManager gameDataManager)
            : this(gameDataManager.Buffs.GetItem(buffCode))
        {
        }

        private InsuranceBuffData(BuffModel buffModel)
        {
            _model = buffModel;
        }
    }
}

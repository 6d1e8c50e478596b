namespace Bravator.Core.Domain.Buffs
{
    using Bravator.Core.Domain.Enums;
    using Bravator.Core.GameData;
    using Bravator.Core.GameData.Enums;
    using Bravator.Core.GameData.Models;

    /// <summary>
    /// A thin wrapper over the buff model looked up by code, exposing the model for the buff to
    /// read its settings.
    /// </summary>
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

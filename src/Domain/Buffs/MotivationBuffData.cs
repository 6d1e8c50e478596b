/*
 * Carries the perk that a motivation buff applies, together with the buff model and group found by
 * code in game data.
 */
namespace Orx.Core.Domain.Buffs
{
    using Orx.Core.Domain.Enums;
    using Orx.Core.GameData;
    using Orx.Core.GameData.Enums;
    using Orx.Core.GameData.Models;

    public class MotivationBuffData : IBuffData
    {
        private readonly BuffModel _model;
        private readonly BuffGroupModel _buffType;

        /// <inheritdoc />
        public string Code => _model.Code;

        /// <inheritdoc />
        public BuffType BuffType => BuffType.Motivation;

        /// <inheritdoc />
        public BuffStackMode StackMode => _buffType.StackMode;

        /// <inheritdoc />
        public string BuffGroupCode => _buffType.Code;

        /// <inheritdoc />
        public int? SinglePriority => _model.SinglePriority;

        /// <summary>
        /// The perk is supplied by the caller, not built from game data.
        /// </summary>
        public Perk MotivationPerk { get; }

        public MotivationBuffData(string buffCode, Perk motivationPerk, IGameDataManager gameDataManager)
        {
            _model = gameDataManager.Buffs.GetItem(buffCode);
            // The group is found through the model's group code and supplies both StackMode and
            // BuffGroupCode. Both lookups happen at construction.
            _buffType = gameDataManager.BuffGroups[_model.BuffGroupCode];
            MotivationPerk = motivationPerk;
        }
    }
}

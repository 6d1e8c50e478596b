/*
 * Exposes a perk buff's settings to PerkBuff, reading most values straight from the BuffModel and
 * its group on each access.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class PerkBuffData : IBuffData
    {
        private readonly BuffModel _model;

        public string Code => _model.Code;
        public BuffType BuffType => BuffType.PerkBuff;
        public BuffStackMode StackMode => _model.BuffGroupModel.StackMode;
        public string BuffGroupCode => _model.BuffGroupModel.Code;
        public string EffectPrefabName => _model.BuffGroupModel.EffectPrefabName;
        public int? SinglePriority => _model.SinglePriority;

        public string PerkCode => _model.PerkCode;
        /// <summary>
        /// Null means the buff has no time limit.
        /// </summary>
        public float? DeactivateInSec => _model.DeactivateInSec;
        public bool DeactivateOnDawn => _model.DeactivateOnDawn;
        public bool DeactivateOnDusk => _model.DeactivateOnDusk;
        public string StatusItemCode => _model.StatusItemCode;

        /// <summary>
        /// Parsed once in the constructor, unlike the properties that read the model on each
        /// access.
        /// </summary>
        public int? DeactivateAfterHits { get; }

        /// <summary>
        /// Looks the model up by code in game data and then runs the model constructor, so both
        /// paths parse the hit limit the same way.
        /// </summary>
        public PerkBuffData(string buffCode, IGameDataManager gameDataManager)
            : this(gameDataManager.Buffs.GetItem(buffCode))
        {
        }

        public PerkBuffData(BuffModel model)
        {
            _model = model;

            // No settings, a missing key or non-integer text leaves DeactivateAfterHits null.
            if (_model.Settings != null && _model.Settings.TryGetValue("DeactivateAfterHits", out var hits) && int.TryParse(hits, out var deactivateHits))
            {
                DeactivateAfterHits = deactivateHits;
            }
        }
    }
}

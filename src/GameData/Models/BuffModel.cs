/*
 * Buff definition whose group link is resolved in two steps. BuffGroupCode is read from data, and
 * SetBuffGroup later stores the matching BuffGroupModel, which the BuffGroupModel getter then
 * returns. Until SetBuffGroup runs, that getter returns null.
 */
namespace Orx.Core.GameData.Models
{
    using System;
    using System.Collections.Generic;

    using Orx.Core.Domain.Enums;
    using Orx.Core.GameData.Interfaces;

    [Serializable]
    public class BuffModel : IEntityModel<string>
    {
        /// <summary>
        /// Written only by SetBuffGroup, so loading data never fills it.
        /// </summary>
        private BuffGroupModel _buffGroupModel;

        public string Code { get; set; }

        public string Image { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public BuffType BuffType { get; set; }

        public string BuffGroupCode { get; set; }

        public BuffGroupModel BuffGroupModel => _buffGroupModel;

        public string PerkCode { get; set; }

        public string StatusItemCode { get; set; }

        /// <summary>
        /// Nullable, so an absent value stays null rather than becoming zero.
        /// </summary>
        public int? SinglePriority { get; set; }

        public bool DeactivateOnDawn { get; set; }

        public bool DeactivateOnDusk { get; set; }

        public float? DeactivateInSec { get; set; }

        public Dictionary<string, string> Settings { get; set; }

        public bool IsHidden { get; set; }

        public void SetBuffGroup(BuffGroupModel buffGroupModel)
        {
            _buffGroupModel = buffGroupModel;
        }

        public void Validate(IGameDataManager gameDataManager)
        {

        }
    }
}

/*
 * Combines a unit template with campaign progress taken from a card. Template properties read
 * straight through to the wrapped unit data on every access. Experience, name, souls, weapon,
 * potions and persistent perks are taken once from the card's campaign data in the constructor.
 * ConnectedCardId is the card's id whenever a card is given.
 */
namespace Orx.Core.Domain.Camps.Data
{
    using System;
    using System.Collections.Generic;
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.GameData.Enums;
    using Orx.Core.GameData.Interfaces;
    using Orx.Core.GameData.Models;

    public class BorealUnitData : IBorealUnitData
    {
        private readonly IUnitData _unitModel;
        private readonly Guid? _cardId;

        /// <inheritdoc />
        public string Code => _unitModel.Code;

        /// <inheritdoc />
        public string TitleTranslation => _unitModel.TitleTranslation;

        /// <inheritdoc />
        public UnitType UnitType => _unitModel.UnitType;

        /// <inheritdoc />
        public int UnitLevel => _unitModel.UnitLevel;

        /// <inheritdoc />
        public string PrefabEntity2DName => _unitModel.PrefabEntity2DName;

        /// <inheritdoc />
        public string PrefabEntity3DName => _unitModel.PrefabEntity3DName;

        /// <inheritdoc />
        public string BulletCode => _unitModel.BulletCode;

        /// <inheritdoc />
        public List<EntityAttributeModel> Attributes => _unitModel.Attributes;

        /// <inheritdoc />
        public Dictionary<string, string> Settings => _unitModel.Settings;

        /// <inheritdoc />
        public string AnimationPresetCode => _unitModel.AnimationPresetCode;

        /// <inheritdoc />
        public string Icon => _unitModel.Icon;

        /// <inheritdoc />
        public Dictionary<ElementCode, ElementEffectModel> ElementEffects => _unitModel.ElementEffects;

        /// <inheritdoc />
        public DamageElementType[] DeathAnimationTypes => _unitModel.DeathAnimationTypes;

        /// <inheritdoc />
        public Guid? ConnectedCardId => _cardId;

        /// <inheritdoc />
        public int Experience { get; }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public int CollectedSouls { get; }

        /// <inheritdoc />
        public string WeaponCode { get; }

        /// <inheritdoc />
        public string[] HealPotionCodes { get; }

        /// <inheritdoc />
        public string[] PersistentPerkCodes { get; }

        /// <summary>
        /// The card may be null, which makes a template-only unit.
        /// </summary>
        public BorealUnitData(IUnitData unitModel, ICard card)
        {
            _unitModel = unitModel;

            // With a null card, ConnectedCardId stays null and the progress properties keep their
            // defaults: 0 for numbers and null for strings and arrays.
            if (card != null)
            {
                _cardId = card.Id;

                // A card without campaign data still links its id but carries no progress.
                if (card.CampaignBorealUnitData != null)
                {
                    // Read only here, so experience and souls keep the values the card had when
                    // this object was built.
                    this.Experience = card.CampaignBorealUnitData.Experience;
                    this.CollectedSouls = card.CampaignBorealUnitData.CollectedSouls;
                    this.WeaponCode = card.CampaignBorealUnitData.WeaponCode;
                    this.Name = card.CampaignBorealUnitData.Name;
                    this.HealPotionCodes = card.CampaignBorealUnitData.HealPotionCodes;
                    this.PersistentPerkCodes = card.CampaignBorealUnitData.PersistentPerkCodes;
                }
            }
        }
    }
}

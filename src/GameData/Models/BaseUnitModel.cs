/*
 * Unit definition read from game data that also serves as IUnitModel and IUnitData. Precalculate
 * hands the GameDataModel to every entry in Attributes, and subclasses can extend it through
 * override. Validate only checks that both prefab names are present. It logs one error per missing
 * name and does not throw.
 */
using System;
using System.Collections.Generic;

using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// This is Model file to Read all BaseUnit data from Json file
    /// </summary>
    [Serializable]
    public class BaseUnitModel : IUnitModel, IUnitData
    {
        public string Code { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public UnitType UnitType { get; set; }

        public bool IsFlying { get; set; }

        public string BulletCode { get; set; }

        public int UnitLevel { get; set; }

        public string[] Plugins { get; set; }

        public DamageElementType[] DeathAnimationTypes { get; set; }

        public string PrefabEntity3DName { get; set; }

        public string PrefabEntity2DName { get; set; }

        public Dictionary<string, string> Settings { get; set; }

        public List<EntityAttributeModel> Attributes { get; set; }

        public Dictionary<ElementCode, ElementEffectModel> ElementEffects { get; set; }

        public string AnimationPresetCode { get; set; }

        public string ColorSwapInputPreset { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// Starts with an empty list so a model created without attribute data can still be
        /// precalculated.
        /// </summary>
        public BaseUnitModel()
        {
            Attributes = new List<EntityAttributeModel>();
        }

        public virtual void Precalculate(GameDataModel gameDataModel)
        {
            // Deserialized data may still set Attributes to null, so the loop is guarded.
            if (Attributes != null)
            {
                foreach (EntityAttributeModel attributeModel in Attributes)
                {
                    attributeModel.Precalculate(gameDataModel);
                }
            }
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            if(string.IsNullOrEmpty(PrefabEntity3DName))
            {
                Debug.LogError($"{GetType().Name} '{Code}' - Field 'PrefabEntity3DName' is REQUIRED!");
            }

            if (string.IsNullOrEmpty(PrefabEntity2DName))
            {
                Debug.LogError($"{GetType().Name} '{Code}' - Field 'PrefabEntity2DName' is REQUIRED!");
            }
        }
    }

}

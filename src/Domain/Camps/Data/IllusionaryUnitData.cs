using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Data
{
    /// <summary>
    /// Unit data for an illusion copy. Everything comes from the template except health, size and
    /// the animation preset, which are given per copy.
    /// </summary>
    public class IllusionaryUnitData : IUnitData
    {
        private readonly BaseUnitModel _unitTemplateModel;

        /// <summary>
        /// Template attributes are shared by reference in a new list. Health, height and width are
        /// dropped, and the caller's health, height and width are appended.
        /// </summary>
        private readonly List<EntityAttributeModel> _attributes;
        public List<EntityAttributeModel> Attributes => _attributes;
        
        public string                                                   Code           => _unitTemplateModel.Code;
        public string                                                   TitleTranslation  => _unitTemplateModel.TitleTranslation;
        public UnitType                                                 UnitType       => _unitTemplateModel.UnitType;
        public int                                                      UnitLevel      => _unitTemplateModel.UnitLevel;
        public string                                                   PrefabEntity2DName => _unitTemplateModel.PrefabEntity2DName;
        public string                                                   PrefabEntity3DName => _unitTemplateModel.PrefabEntity3DName;
        public string                                                   BulletCode     => _unitTemplateModel.BulletCode;
        public string                                                   Icon           => _unitTemplateModel.Icon;
        public Dictionary<string, string>                               Settings       => _unitTemplateModel.Settings;
        public string AnimationPresetCode { get; }
        public Dictionary<ElementCode, ElementEffectModel>              ElementEffects => _unitTemplateModel.ElementEffects;
        public DamageElementType[]                                      DeathAnimationTypes => _unitTemplateModel.DeathAnimationTypes;

        public IllusionaryUnitData(BaseUnitModel unitTemplateModel, int health, float height, float width, string animationPresetCode)
        {
            _unitTemplateModel = unitTemplateModel;
            _attributes        = GetUnitAttributesFromTemplate(unitTemplateModel);
            // Health is removed from the template first, so the copy ends up with exactly one
            // Health entry. For example, template health 500 with an argument of 50 gives a copy
            // with health 50.
            _attributes.Add(new EntityAttributeModel { AttributeCode = AttributeEnum.Health, BasicValue = health });
            // Height and Width are also removed from the template first, so the copy ends up with
            // exactly one entry for each.
            _attributes.Add(new EntityAttributeModel { AttributeCode = AttributeEnum.Height, BasicValue = height });
            _attributes.Add(new EntityAttributeModel { AttributeCode = AttributeEnum.Width, BasicValue  = width });

            AnimationPresetCode = animationPresetCode;
        }

        /// <summary>
        /// This copies every template attribute except Health, Height and Width, keeping their order. An empty
        /// template list gives an empty result.
        /// </summary>
        private static List<EntityAttributeModel> GetUnitAttributesFromTemplate(BaseUnitModel unitTemplateModel)
        {
            var attributes = new List<EntityAttributeModel>();
            foreach (var attribute in unitTemplateModel.Attributes)
            {
                if (attribute.AttributeCode != AttributeEnum.Health
                    && attribute.AttributeCode != AttributeEnum.Height
                    && attribute.AttributeCode != AttributeEnum.Width)
                {
                    attributes.Add(attribute);
                }
            }

            return attributes;
        }
    }
}

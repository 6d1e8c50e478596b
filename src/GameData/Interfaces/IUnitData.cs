/*
 * Read-only view of a unit definition: type, level, prefabs, bullet, attributes, settings,
 * animation preset, icon, element effects and death animations. It declares Code itself instead of
 * inheriting the entity contract, so it has no Validate method.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    public interface IUnitData {
        string Code { get; }
        string TitleTranslation { get; }
        UnitType UnitType { get; }
        int UnitLevel { get; }
        string PrefabEntity2DName { get; }
        string PrefabEntity3DName { get; }
        string BulletCode { get; }
        List<EntityAttributeModel> Attributes { get; }
        Dictionary<string, string> Settings { get; }
        string AnimationPresetCode { get; }
        string Icon { get; }
        Dictionary<ElementCode, ElementEffectModel> ElementEffects { get; }
        DamageElementType[] DeathAnimationTypes { get; }
    }
}

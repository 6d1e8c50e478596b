using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// Groups buffs that share one stacking rule when applied to several targets.
    /// </summary>
    [Serializable]
    public class BuffGroupModel : IEntityModel<string>
    {
        /// <summary>
        /// Unique identifier of EntityModel
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// The behavior that the buff will exhibit when applying on several targets having buffs of this group
        /// </summary>
        public BuffStackMode StackMode { get; set; }
        
        /// <summary>
        /// Name of the effect prefab shown for buffs of this group.
        /// </summary>
        public string EffectPrefabName { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}

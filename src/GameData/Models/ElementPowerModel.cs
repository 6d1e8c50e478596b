using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// Model contains description of power that attacker has by element
    /// </summary>
    [Serializable]
    public class ElementPowerModel : IEntityModel<Guid>
    {
        /// <summary>
        /// Read-only and set to a new Guid per instance, so codes differ between loads.
        /// </summary>
        public Guid Code { get; }
        
        /// <summary>
        /// Element of attacker
        /// </summary>
        public ElementCode Attacker { get; set; }
        
        /// <summary>
        /// Level of power element - for example (Fire 1, Fire 2, etc)
        /// </summary>
        public int AttackerLevel { get; set; }
        
        /// <summary>
        /// Element of defender
        /// </summary>
        public ElementCode Defender { get; set; }
        
        /// <summary>
        /// Multiplier what power attacker element has over defender element
        /// </summary>
        public int DamageMultiplier { get; set; }

        public ElementPowerModel()
        {
            Code = Guid.NewGuid();
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Zero and negative multipliers are logged as errors.
            if (DamageMultiplier <= 0)
            {
                UnityEngine.Debug.LogError($"{GetType().Name}: {nameof(DamageMultiplier)} = {DamageMultiplier}. REQUIRED: {nameof(DamageMultiplier)} > 0!");
            }
        }
    }
}

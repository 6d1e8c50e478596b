using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// An attack or passive damage effect. An Undefined type stops loading.
    /// </summary>
    [Serializable]
    public class DamageEffectModel : IEntityModel<string>
    {
        public string Code { get; set; }
        public DamageEffectType Type { get; set; }
        
        /// <summary>
        /// Use for cases when new attack effect system will calculate damage
        /// to prevent double damage calculation
        /// </summary>
        public bool DisableSourceAttack { get; set; }
        
        /// <summary>
        /// Example: For passive with Physical damage ID = 1
        /// </summary>
        public string Prefab2D { get; set; }
        /// <summary>
        /// For example: For attack effect with Physical damage will have:
        /// 
        /// "DecimalValue1": 11,
        /// "Description1": "Base Damage",
        /// "Image1": "Sprites/Tiles16x16_TDBigTent/13",
        ///
        /// "DecimalValue2": 11,
        /// "Description2": "Damage Between Target",
        /// "Image2": "Sprites/CoreTD_GUI/GuiIkl_0",
        ///
        /// "DecimalValue3": 11,
        /// "Description3": "Damage From Defence",
        /// "Image3": "Lie?"
        /// </summary>
        public Dictionary<string, string> Settings { get; set; }
        /// <summary>
        /// Throws rather than logging, so one untyped entry halts validation of all the data.
        /// </summary>
        public void Validate(IGameDataManager gameDataManager)
        {
            if (Type == DamageEffectType.Undefined)
            {
                throw new Exception("Missing type! Damage plugin code: " + Code);
            }
        }
    }
}

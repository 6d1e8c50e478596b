/*
 * Border game data that, for one code, names sprites for line pieces keyed by direction and for
 * dot pieces keyed by rotation; Validate checks nothing.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class BorderModel : IEntityModel<string>
    {
        /// <summary>
        /// Unique code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Spritesheet names.
        /// </summary>
        public Dictionary<Direction, string> LineImages { get; set; }
        
        public Dictionary<Rotation, string> DotImages { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}

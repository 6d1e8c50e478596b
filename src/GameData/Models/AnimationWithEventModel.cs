/*
 * Game data entry that pairs a sprite animation name with event names keyed by integer frame;
 * Validate accepts any content and logs nothing.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class AnimationWithEventModel : IEntityModel
    {
        public string Code { get; set; }
        
        public string SpriteAnimationName { get; set; }
        
        public Dictionary<int, string> FrameEvents { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}

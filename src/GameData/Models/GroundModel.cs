/*
 * Ground definition listing settled and basic sprite names. Validate logs an error for each sprite
 * array that is null and does not throw. An empty but non-null array passes.
 */
using System;

using Orx.Core.GameData.Interfaces;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class GroundModel : IEntityModel<string>
    {
        public void Validate(IGameDataManager gameDataManager)
        {
            if (SettledSpriteNames == null)
            {
                Debug.LogError($"{GetType().Name} {Code}: SettledSpriteNames is EMPTY!");
            }

            if (BasicSpriteNames == null)
            {
                Debug.LogError($"{GetType().Name} {Code}: BasicSpriteNames is EMPTY!");
            }
        }

        public string Code { get; set; }

        public string[] SettledSpriteNames { get; set; }

        public string[] BasicSpriteNames { get; set; }
    }
}

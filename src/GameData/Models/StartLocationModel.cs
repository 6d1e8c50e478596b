/*
 * Describes a start location by code, castle type and start tiles. Validate logs problems instead
 * of throwing.
 */
using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class StartLocationModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public StartCastleType CastleType { get; set; }
        public MissionStartTileModel[] StartTiles { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            if (string.IsNullOrEmpty(Code))
            {
                // The placeholder 'XXX' appears in the message because there is no Code to print
                // at this point.
                Debug.LogError(GetType().Name + " 'XXX' - Field 'Code' is REQUIRED!");
            }

            // Only null is reported. An empty StartTiles array passes.
            if (StartTiles == null)
            {
                Debug.LogError($"{GetType().Name} {Code}: StartTiles is EMPTY!");
            }
        }
    }
}

/*
 * Describes a tile type with four side ground types and a list of buildings. Validate checks the
 * code, the sides and each building. Precalculate derives whether the tile has no distinct
 * rotations and requires Sides to hold at least four entries. Validate only logs, so a tile with
 * null Sides can still reach Precalculate and fail there.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class TileModel : IEntityModel<string>, IModelWithPrecalculate
    {
        public string Code { get; set; }
        public TileType TileType { get; set; }
        public bool ToppingAllowed { get; set; }
        public GroundType[] Sides { get; set; }

        public List<TileBuildingModel> Buildings { get; set; }

        private bool _hasNoRotations;
        public bool HasNoRotations => _hasNoRotations;

        public TileModel()
        {
            // The list starts empty, so Validate can loop over Buildings without a null check
            // unless something assigns null.
            Buildings = new List<TileBuildingModel>();
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            if (string.IsNullOrEmpty(Code))
            {
                Debug.LogError($"Field 'Code' is EMPTY!");
                // Returns early, so a tile without a Code never has its Sides or buildings
                // checked.
                return;
            }

            if (Sides == null)
            {
                Debug.LogError($"{GetType().Name} '{Code}' - Field 'Sides' is REQUIRED!");
            }

            // Building numbers passed on are 1-based. The first building is reported as #1.
            for (int i = 0; i < Buildings.Count; i++)
            {
                Buildings[i].Validate(Code, i + 1);
            }
        }

        public void Precalculate(GameDataModel gameDataModel)
        {
            // True when side 0 equals side 2 and side 1 equals side 3, which also covers all four
            // being equal. In that case a half turn leaves the four sides unchanged. For example,
            // {A,B,A,B} gives true, while {A,A,B,B} gives false.
            _hasNoRotations = (Sides[0] == Sides[1] &&
                               Sides[0] == Sides[2] &&
                               Sides[0] == Sides[3]) ||
                               (Sides[0] == Sides[2] && Sides[1] == Sides[3]);
        }
    }
}

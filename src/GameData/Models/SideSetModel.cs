/*
 * Pairs an array of ground types with a summon position.
 */
using System;

using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SideSetModel
    {
        public GroundType[] Sides { get; set; }

        public SummonPosition SummonPosition { get; set; }
    }
}

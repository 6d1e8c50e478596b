/*
 * Carries a new Tile and a list of ITileBuilding under the TileAdded code.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using System.Collections.Generic;

namespace Orx.Core.Domain.EventArguments {
    public class TileAddedEventArgs : IMissionEventArgs {
        public MissionEvent EventCode => MissionEvent.TileAdded;

        public Tile Tile { get; }
        public List<ITileBuilding> NewBuildings { get; }

        /// <summary>
        /// The list reference is kept, not copied, so the caller's later edits appear in
        /// NewBuildings.
        /// </summary>
        public TileAddedEventArgs(Tile tile, List<ITileBuilding> newBuildings) {
            Tile = tile;
            NewBuildings = newBuildings;
        }
    }
}

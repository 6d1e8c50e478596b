/*
 * Immutable placement data for a village: location, element, Orx spawn point and quest code, plus
 * the void range copied from game settings when the point is built, so later setting changes do
 * not reach existing points.
 */
using Orx.Core.Common;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public class VillageSpawnPoint
    {
        public Point Location { get; }
        public OrxSpawnPoint OrxSpawnPoint { get; }
        public ElementCode Element { get; }
        public int VoidRange { get; }
        public string QuestCode { get; }

        internal VillageSpawnPoint(Point location, ElementCode element, IGameDataManager gameDataManager, OrxSpawnPoint orxSpawnPoint, string questCode)
        {
            Location = location;
            Element = element;
            OrxSpawnPoint = orxSpawnPoint;
            QuestCode = questCode;

            VoidRange = gameDataManager.Settings.VillageVoidRange;
        }
    }
}

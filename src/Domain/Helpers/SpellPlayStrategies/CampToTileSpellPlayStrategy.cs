/*
 * Decides whether a CampToTile spell can be cast, using the tile code to spawn that is read from
 * the spell's settings. A camp qualifies when no tile lies at its location and that tile code has
 * an available rotation there. The spell is playable if any camp qualifies, and a target must be
 * such a camp.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies {
    public class CampToTileSpellPlayStrategy : ISpellPlayStrategy {
        public const string SettingsTileCodeKey = "TileCode";
        
        private readonly IMissionDataManager _missionDataManager;
        private readonly string _tileCode;

        public SpellType SpellType => SpellType.CampToTile;

        public CampToTileSpellPlayStrategy( SpellModel spellModel, IMissionDataManager missionDataManager ) {
            _missionDataManager = missionDataManager;
            // Read once at construction, so every check uses the same tile code.
            _tileCode = spellModel.Settings[SettingsTileCodeKey];
        }
        
        public bool CanPlay(ICardData cardData) {
            foreach ( var camp in _missionDataManager.Camps.Values ) {
                if ( LocationIsSuitable( camp.Location ) ) {
                    return true;
                }
            }

            return false;
        }

        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity) {
            if ( entity is ICamp camp && LocationIsSuitable( camp.Location ) ) {
                return true;
            }

            return false;
        }
        
        private bool LocationIsSuitable( Point campLocation ) {
            // Both checks must pass, and the rotation check runs only for locations with no tile.
            return LocationIsOnNeutralTile( campLocation ) && SpawnedTileHasAvailableRotation( campLocation );
        }
        
        private bool LocationIsOnNeutralTile( Point campLocation ) {
            // Any location with no entry in Tiles counts as neutral.
            return !_missionDataManager.Tiles.ContainsKey( campLocation );
        }

        private bool SpawnedTileHasAvailableRotation( Point campLocation ) {
            return CardPlayHelper.HasAvailableRotations( _tileCode, campLocation, _missionDataManager );
        }
    }
}

/*
 * Tracks board locations where no tile the player holds can be placed, and reports each block and
 * unblock through the mission messenger. GetPotentiallyBlockedLocations simulates placing a draft
 * tile and checks whether each free neighbour would still accept some tile card;
 * AddBlockedLocationsIfAny then blocks the neighbours that would not. The card overload of
 * AddBlockedLocationsIfAny instead tests each suitable location for a card against all
 * non-exhausted tile cards, asking the mission's suitability cache. Given a tile card,
 * TryUnblockLocations frees each blocked location whose surroundings that card fits. Every path
 * shares _blockedLocations, and GetNeighbourSides derives the side pattern a location must match
 * from the tiles around it.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class BlockedLocationService
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly SoilService _soilService;
        private readonly NomadLandService _nomadLandService;
        private readonly IPlayerDeckService _playerDeckService;
        /// <summary>
        /// Changes only through BlockLocation and UnblockLocation, so the messenger is told of each
        /// change made by this class.
        /// </summary>
        private readonly HashSet<Point> _blockedLocations;

        /// <summary>
        /// Returns the live set itself, not a copy.
        /// </summary>
        public HashSet<Point> BlockedLocations => _blockedLocations;

        public BlockedLocationService(IGameDataManager gameDataManager, MissionDataManager missionDataManager, MissionMessenger missionMessenger, SoilService soilService, NomadLandService nomadLandService, IPlayerDeckService playerDeckService)
        {
            _gameDataManager = gameDataManager;
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _soilService = soilService;
            _nomadLandService = nomadLandService;
            _playerDeckService = playerDeckService;
            _blockedLocations = new HashSet<Point>();
        }

        /// <summary>
        /// Returns the empty neighbours of draftLocation that no available tile card could fill
        /// once the draft tile sits there with the given rotation.
        /// </summary>
        public List<Point> GetPotentiallyBlockedLocations(TileModel draftModel, Rotation draftRotation, Point draftLocation, MissionCard draftMissionCard = null)
        {
            List<Point> potentiallyBlockedLocations = new();
            // After rotation, indexing by a Direction gives the draft side that faces the
            // neighbour in that direction.
            GroundType[] sides = draftModel.Sides.RotateSides((int)draftRotation);

            foreach (Direction direction in Constants.EnumValues.Directions)
            {
                Point neighbour = draftLocation.GetNeighbour(direction);

                bool locationIsBlocked = _missionDataManager.Tiles.ContainsKey(neighbour);

                // A neighbour that is occupied, already blocked here, or blocked by the soil
                // service is skipped and not reported.
                if (locationIsBlocked || _blockedLocations.Contains(neighbour) ||
                    _soilService.BlockedLocations.Contains(neighbour))
                {
                    continue;
                }

                // Starts from the neighbour's current side pattern, then sets the side that faces
                // the draft tile to the draft's touching side, so a candidate card must match that
                // ground type there.
                GroundType[] neighbourSides = neighbour.GetSides(_missionDataManager.Borders);
                neighbourSides[(int)direction.GetOppositeDirection()] = sides[(int)direction];
                bool locationIsTrulyBlocked = true;
                // Holds side arrays that have already failed. Arrays compare by reference, so a
                // card is skipped as a repeat only when its TileModel returns the same Sides array
                // instance.
                HashSet<GroundType[]> findTileCombinationDictionary = new();
                // While an adviser choice is pending, the delayed cards are treated as the
                // player's cards; otherwise every mission card is.
                IEnumerable<MissionCard> playerMissionCards = _playerDeckService.WaitingForAdviserChoice
                    ? _playerDeckService.DelayedMissionCardsBeforeAdviserChoice
                    : _missionDataManager.MissionCards.Values;

                foreach (MissionCard missionCard in playerMissionCards)
                {
                    if (missionCard.CardData.CardType != CardType.Tile)
                    {
                        continue;
                    }

                    // The draft card is left out of the test only when its UseCountLeft is exactly
                    // 1. With null or any other count it still counts as available.
                    if (draftMissionCard is not null &&
                        missionCard.Id == draftMissionCard.Id &&
                        draftMissionCard.UseCountLeft is not null &&
                        draftMissionCard.UseCountLeft.Value == 1)
                    {
                        continue;
                    }

                    TileModel tileModel = _gameDataManager.Tiles.GetItem(missionCard.CardData.Code);
                    GroundType[] existingCardSides = tileModel.Sides;

                    if (findTileCombinationDictionary.Contains(existingCardSides))
                    {
                        continue;
                    }

                    // One fitting card is enough to keep the neighbour open, so the loop stops at
                    // the first match.
                    if (existingCardSides.TileSidesMatch(neighbourSides, out _))
                    {
                        locationIsTrulyBlocked = false;

                        break;
                    }

                    findTileCombinationDictionary.Add(existingCardSides);
                }

                // Still true when no tile card matched, including when the player holds no tile
                // cards at all, so the neighbour is reported.
                if (locationIsTrulyBlocked)
                {
                    potentiallyBlockedLocations.Add(neighbour);
                }
            }

            return potentiallyBlockedLocations;
        }

        /// <summary>
        /// Frees each blocked location that the given tile card fits. A non-tile card, or an empty
        /// blocked set, returns at once.
        /// </summary>
        public void TryUnblockLocations(ICardData cardData)
        {
            if (cardData.CardType != CardType.Tile)
            {
                return;
            }
            if (_blockedLocations.Count == 0)
            {
                return;
            }

            TileModel tileModel = _gameDataManager.Tiles.GetItem(cardData.Code);
            GroundType[] sides = tileModel.Sides;
            // Matches are collected first and freed afterwards, because UnblockLocation removes
            // from _blockedLocations, which must not change while it is being enumerated.
            List<Point> unblockList = new List<Point>();

            foreach (Point blockedLocation in _blockedLocations)
            {
                GroundType[] neighbourSides = GetNeighbourSides(blockedLocation);
                bool doesTileFit = sides.TileSidesMatch(neighbourSides, out _);

                if (doesTileFit)
                {
                    unblockList.Add(blockedLocation);
                }
            }

            foreach (Point unblock in unblockList)
            {
                UnblockLocation(unblock);
            }
        }

        /// <summary>
        /// For a tile card, blocks each location the card could be placed on where no non-exhausted
        /// tile card in the mission fits.
        /// </summary>
        public void AddBlockedLocationsIfAny(MissionCard card)
        {
            if (card.CardData.CardType != CardType.Tile)
            {
                return;
            }

            HashSet<Point> suitableLocations =
                CardPlayHelper.GetSuitableLocations(card.CardData, _missionDataManager, _nomadLandService);

            foreach (Point playableLocation in suitableLocations)
            {
                bool isBlocked = true;

                foreach (MissionCard otherCard in _missionDataManager.MissionCards.Values)
                {
                    if (otherCard.IsExhausted)
                    {
                        continue;
                    }

                    ICardData otherCardData = otherCard.CardData;

                    if (otherCardData.CardType != CardType.Tile)
                    {
                        continue;
                    }

                    // The cache is asked with the location and card code, and the lambda gives it
                    // GetIsSuitable as the way to compute the answer.
                    if (_missionDataManager.LocationsIsSuitableCache.IsSuitable(playableLocation, otherCardData.Code,
                            () => GetIsSuitable(playableLocation, otherCardData)))
                    {
                        isBlocked = false;

                        break;
                    }
                }

                if (isBlocked)
                {
                    BlockLocation(playableLocation);
                }
            }
        }

        /// <summary>
        /// Blocks the neighbours that GetPotentiallyBlockedLocations reports for the placed tile.
        /// No draft card is passed, so every tile card counts as available.
        /// </summary>
        public void AddBlockedLocationsIfAny(TileModel tileModel, Rotation rotation, Point location)
        {
            List<Point> potentiallyBlockedLocations =
                GetPotentiallyBlockedLocations(tileModel, rotation, location);

            foreach (Point potentiallyBlockedLocation in potentiallyBlockedLocations)
            {
                BlockLocation(potentiallyBlockedLocation);
            }
        }

        /// <summary>
        /// Compares the card's tile Sides, as stored in game data, with the pattern that
        /// GetNeighbourSides derives for the location.
        /// </summary>
        public bool GetIsSuitable(Point location, ICardData cardData)
        {
            GroundType[] existingCardSides = _gameDataManager.Tiles.GetItem(cardData.Code).Sides;
            GroundType[] locationSides = GetNeighbourSides(location);

            bool sizeMatch = existingCardSides.TileSidesMatch(locationSides, out _);

            return sizeMatch;
        }

        private void BlockLocation(Point newlyBlockedLocation)
        {
            // HashSet.Add returns false for a location that is already blocked, so LocationBlocked
            // is sent only for a new block.
            if (_blockedLocations.Add(newlyBlockedLocation))
            {
                _missionMessenger.LocationBlocked(newlyBlockedLocation);
            }
        }

        private void UnblockLocation(Point blockedLocation)
        {
            // LocationUnblocked is sent whatever Remove returns. TryUnblockLocations passes only
            // locations taken from the set.
            _blockedLocations.Remove(blockedLocation);

            _missionMessenger.LocationUnblocked(blockedLocation);
        }

        /// <summary>
        /// Builds the side pattern a tile at this location must match: each direction holds the
        /// touching side of the neighbour there.
        /// </summary>
        private GroundType[] GetNeighbourSides(Point location)
        {
            GroundType[] locationSides = new GroundType[Constants.TileSideCount];

            foreach (Direction direction in Constants.EnumValues.Directions)
            {
                Point neighbourLocation = location.GetNeighbour(direction);

                if (_missionDataManager.Tiles.ContainsKey(neighbourLocation))
                {
                    GroundType[] neighbourTileSides = _missionDataManager.Tiles[neighbourLocation].Sides;
                    GroundType neighbourLocationSide = neighbourTileSides[(int)direction.GetNeighbourDirection()];
                    locationSides[(int)direction] = neighbourLocationSide;
                }
                else
                {
                    // An empty neighbour puts no constraint on that side, shown as GroundType.Any.
                    locationSides[(int)direction] = GroundType.Any;
                }
            }

            return locationSides;
        }
    }
}

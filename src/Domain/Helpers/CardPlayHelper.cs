/*
 * Decides whether a mission card can be played and finds where, or on what, it can go. CanPlayCard
 * runs a fixed chain of checks: the unplayable flag, then gold, then open trades, then a test
 * chosen by card type. It reports a translated message for the first check that fails. The
 * location methods build sets of grid points from the mission data, starting from road, available
 * or nomad land cells and removing occupied or reserved ones. Tile placement also needs a rotation
 * whose sides match every recorded neighbouring border, and the Has... variants answer the same
 * questions but stop at the first hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Extensions;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.LocalizationData;
using Orx.Core.Utils;

namespace Orx.Core.Domain.Helpers
{
    /// <summary>
    /// Has no fields; every result is computed from the arguments and the global game data tables
    /// at call time.
    /// </summary>
    public static class CardPlayHelper
    {
        /// <summary>
        /// Returns true with message left null when the card may be played, otherwise false with a
        /// translated reason. The order of checks matters: the unplayable and gold checks run
        /// before the trade check, so an open trade can skip the placement and target tests but
        /// never the gold cost.
        /// </summary>
        public static bool CanPlayCard(
            MissionCard card,
            out string message,
            GoldService goldService,
            IMissionDataManager missionDataManager,
            CastleService castleService,
            INomadLandService nomadLandService)
        {
            message = null;
            if (card.CardData.Unplayable)
            {
                message = LocalizationDataManager.Translate("PlayErrorUnplayableCard");
                return false;
            }

            // Strict greater-than, so a price equal to current gold passes; for example, a price
            // of 5 with 5 gold is allowed.
            if (card.PlayPrice.GoldPrice > goldService.CurrentGold)
            {
                message = LocalizationDataManager.Translate("PlayErrorGold");
                return false;
            }

            // If any building can trade this card, the card is playable at once, even when it has
            // no spawn cell or target.
            if (HasAvailableTrades(card, missionDataManager))
            {
                return true;
            }

            var cardData = card.CardData;
            if (cardData.CardType == CardType.AllTower)
            {
                // An AllTower card needs at least one castle that reports it can replace all
                // towers.
                if (GetCastleForAllTowerCard(castleService).Count == 0)
                {
                    message = LocalizationDataManager.Translate("PlayErrorNotSpawnPlace");
                    return false;
                }
            }
            else if (cardData.CardType == CardType.Spawn || cardData.CardType == CardType.Tile)
            {
                // Uses the short-circuiting search, so it can stop at the first fitting cell
                // instead of building the whole set.
                if (!HasSuitableLocations(card.CardData, missionDataManager, nomadLandService))
                {
                    message = LocalizationDataManager.Translate("PlayErrorNotSpawnPlace");
                    return false;
                }
            }
            else if (cardData.CardType == CardType.Rune)
            {
                // The rune is looked up by indexer in the global runes table. It is playable when
                // at least one building castle, castle or camp named in its targets can still take
                // it.
                var model = GameDataManager.Instance.Runes[card.CardData.RuneCode];
                if (!GetTargetItemForRune(model, missionDataManager, castleService).Any())
                {
                    message = LocalizationDataManager.Translate("PlayErrorTargetMissing");
                    return false;
                }
            }
            else if (cardData.CardType.IsSpell())
            {
                // A missing strategy is logged and reported as a missing target rather than
                // thrown.
                if (card.SpellPlayStrategy == null)
                {
                    UnityConsole.LogError(
                        $"CardPlayHelper - CanPlayCard: Unable to find SpellPlayStrategy for card {cardData.Code}!");
                    message = LocalizationDataManager.Translate("PlayErrorTargetMissing");
                    return false;
                }

                var canPlay = card.SpellPlayStrategy.CanPlay(cardData);
                if (!canPlay)
                {
                    message = LocalizationDataManager.Translate("PlayErrorTargetMissing");
                }

                // The strategy's answer is returned as is; the message is set only when it says
                // no.
                return canPlay;
            }

            // Card types other than AllTower, Spawn, Tile, Rune or a spell need no further check.
            return true;
        }

        /// <summary>
        /// Builds the full set of cells where a Spawn or Tile card may go, as a new set. Any other
        /// card type throws ArgumentOutOfRangeException.
        /// </summary>
        public static HashSet<Point> GetSuitableLocations(
            ICardData cardData,
            IMissionDataManager missionDataManager,
            INomadLandService nomadLandService)
        {
            switch (cardData.CardType)
            {
                case CardType.Spawn:
                    return GetSuitableLocationsByTargets(
                        cardData.CardSpawnTargets,
                        cardData,
                        missionDataManager,
                        nomadLandService);
                case CardType.Tile:
                    // A Tile card with a boreal unit code follows the boreal neighbourhood rules
                    // instead of side matching.
                    return string.IsNullOrEmpty(cardData.BorealUnitCode)
                        ? GetTileSuitableLocations(cardData, missionDataManager)
                        : GetBorealSuitableLocations(missionDataManager);
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Collects every available cell that passes IsLocationSuitableForBoreal. The four
        /// collections are read once and shared by every cell test.
        /// </summary>
        private static HashSet<Point> GetBorealSuitableLocations(IMissionDataManager missionDataManager)
        {
            var suitableLocations = new HashSet<Point>();

            var availableLocations = missionDataManager.AvailableLocations;
            var tiles = missionDataManager.Tiles;
            var borders = missionDataManager.Borders;
            var reservedLocations = missionDataManager.ReservedLocations;

            foreach (var location in availableLocations)
            {
                if (IsLocationSuitableForBoreal(location, tiles, borders, reservedLocations))
                {
                    suitableLocations.Add(location);
                }
            }

            return suitableLocations;
        }

        private static HashSet<Point> GetTileSuitableLocations(ICardData cardData, IMissionDataManager missionDataManager)
        {
            var suitableLocations = new HashSet<Point>();
            foreach (var location in missionDataManager.AvailableLocations)
            {
                // A reserved cell is skipped when the card has obstacles or the reservation
                // forbids tiles with roads; cells without a reservation go straight to the
                // rotation test.
                if (missionDataManager.ReservedLocations.TryGetValue(location, out var reservedLocation)
                    && (cardData.HasObstacles || !reservedLocation.CanSpawnTileWithRoads))
                {
                    continue;
                }

                var availableRotations = GetAvailableRotations(cardData.Code, location, missionDataManager);

                // GetAvailableRotations returns null, not an empty list, when no rotation fits.
                if (availableRotations == null)
                {
                    continue;
                }

                suitableLocations.Add(location);
            }

            return suitableLocations;
        }

        /// <summary>
        /// CardSpawnObject picks the rule. The targets list is read only when CardSpawnObject is
        /// set but is neither Camp nor Building.
        /// </summary>
        private static HashSet<Point> GetSuitableLocationsByTargets(
            List<EntityType> targets,
            ICardData cardData,
            IMissionDataManager missionDataManager,
            INomadLandService nomadLandService)
        {
            // A card with no CardSpawnObject throws here, before any location is computed.
            if (!cardData.CardSpawnObject.HasValue)
            {
                throw new NotSupportedException(
                    $"Please specify CardSpawnObject {cardData.CardSpawnObject} for card {cardData.Code}");
            }

            switch (cardData.CardSpawnObject)
            {
                case CardSpawnObject.Camp:
                    return GetCampSuitableLocations(cardData.SpawnObjectCampData, missionDataManager);
                case CardSpawnObject.Building:
                    // Holiday buildings go only on nomad land; other buildings may go on roads or
                    // nomad land.
                    if (!cardData.IsHoliday)
                    {
                        return GetSpawnBuildingSuitableLocations(missionDataManager, nomadLandService);
                    }
                    else
                    {
                        return GetHolidaySuitableLocations(missionDataManager, nomadLandService);
                    }
            }

            // Exactly one target is needed here; the default TileStandard and Road both mean any
            // cell that holds a road part.
            if (targets == null || targets.Count != 1)
            {
                throw new NotSupportedException("Please specify ONE target for card " + cardData.Code);
            }

            var target = targets[0];
            if (target == EntityType.TileStandard || target == EntityType.Road)
            {
                return GetAllRoadLocations(missionDataManager);
            }

            // A single target other than TileStandard or Road is not supported.
            throw new NotSupportedException(
                $"Invalid CardSpawnObject {cardData.CardSpawnObject} for card {cardData.Code}");
        }

        public static bool CardHasRoad(Guid missionCardId, IMissionDataManager missionDataManager)
        {
            // Reads the HasRoads flag of the card data for the given mission card id.
            return missionDataManager.MissionCards[missionCardId].CardData.HasRoads;
        }

        /// <summary>
        /// Returns a new list, empty when no castle qualifies; CanPlayCard only checks its count.
        /// </summary>
        public static List<Castle> GetCastleForAllTowerCard(CastleService castleService)
        {
            var castles = new List<Castle>();
            foreach (var castle in castleService.Castles.Values)
            {
                if (castle.CanReplaceAllTowers())
                {
                    castles.Add(castle);
                }
            }

            return castles;
        }

        /// <summary>
        /// Collects targets in a fixed order: building castles, then castles, then camps. Each
        /// group is included only if the rune's target types name it and is filtered by CanAddRune
        /// for the rune's code. The result is empty when none qualify.
        /// </summary>
        public static IEnumerable<IEntityWithRunes> GetTargetItemForRune(
            RuneModel model, IMissionDataManager missionDataManager, CastleService castleService)
        {
            var runeCode = model.Code;
            var targetEntityTypes = model.TargetEntityTypes;
            var availableTargets = new List<IEntityWithRunes>();

            if (targetEntityTypes.Contains(EntityType.BuildingCastle))
            {
                var buildingCastles = missionDataManager.BuildingCastles.Values;
                foreach (var buildingCastle in GetAvailableRuneItems(buildingCastles, runeCode))
                {
                    availableTargets.Add(buildingCastle);
                }
            }

            if (targetEntityTypes.Contains(EntityType.Castle))
            {
                var castles = castleService.Castles.Values;
                foreach (var castle in GetAvailableRuneItems(castles, runeCode))
                {
                    availableTargets.Add(castle);
                }
            }

            if (targetEntityTypes.Contains(EntityType.Camp))
            {
                var camps = missionDataManager.Camps.Values;
                foreach (var camp in GetAvailableRuneItems(camps, runeCode))
                {
                    availableTargets.Add(camp);
                }
            }

            return availableTargets;
        }

        /// <summary>
        /// Returns the rotations under which the tile's sides match every recorded border around
        /// the cell, or null when none fit. A border missing from the map sets no limit on that
        /// side, so a cell with no recorded borders accepts every rotation.
        /// </summary>
        public static List<Rotation> GetAvailableRotations(
            string cardCode, Point location, IMissionDataManager missionDataManager)
        {
            List<Rotation> result = null;
            var model = GameDataManager.Instance.Tiles.GetItem(cardCode);
            var neighborBorders = location.GetBorders();
            foreach (var rotation in Constants.EnumValues.Rotations)
            {
                var isSuitable = true;
                for (int i = 0; i < Constants.TileSideCount; i++)
                {
                    // Neighbour border i is compared with the model side given by
                    // GetShifted(rotation value + i). For example, a rotation with value 1
                    // compares border 0 with GetShifted(1) and border 1 with GetShifted(2).
                    if (missionDataManager.Borders.TryGetValue(neighborBorders[i], out var neighbourGround)
                        && neighbourGround !=
                        model.Sides.GetShifted((int)rotation + i))
                    {
                        // The first mismatch rejects this rotation; the remaining sides are not
                        // checked.
                        isSuitable = false;
                        break;
                    }
                }

                if (isSuitable)
                {
                    if (result == null)
                    {
                        result = new List<Rotation>();
                    }

                    result.Add(rotation);
                }
            }

            // For codes listed in CardHasNoRotations, or whose model has HasNoRotations set, only
            // the first fitting rotation in Constants.EnumValues.Rotations order is kept. A null
            // result or a single fit is left unchanged.
            if (result != null && result.Count > 1 && CardHasNoRotations(cardCode, model))
            {
                result = result.Take(1).ToList();
            }

            return result;
        }

        /// <summary>
        /// Reports whether playing the card first needs the player to pick other cards, and gives
        /// how many and which hand cards are offered. The outs are reset first, so a false result
        /// leaves max and min at 0 and an empty set.
        /// </summary>
        public static bool CardNeedPreselectedCards(
            ICard missionCard,
            IMissionDataManager missionDataManager,
            out int maxNumberOfPreselectedCards,
            out int minNumberOfPreselectedCards,
            out HashSet<Guid> cardsToShow)
        {
            maxNumberOfPreselectedCards = 0;
            minNumberOfPreselectedCards = 0;
            cardsToShow = new HashSet<Guid>();
            switch (missionCard.CardData.CardType)
            {
                case CardType.Tile:
                {
                    // A Tile card qualifies when a building on the tile has a RoyalMarket plugin;
                    // the first such plugin found decides.
                    if (GlobalScope.GameDataManager.Tiles.TryGetItem(missionCard.CardData.Code, out var tileModel))
                    {
                        if (tileModel.Buildings == null)
                        {
                            return false;
                        }

                        foreach (var building in tileModel.Buildings)
                        {
                            var buildingModel = GameDataManager.Instance.Buildings.GetItem(building.BuildingCode);

                            if (buildingModel.Plugins == null)
                            {
                                continue;
                            }

                            foreach (var buildingPlugin in buildingModel.Plugins)
                            {
                                var pluginModel = GameDataManager.Instance.Plugins.GetItem(buildingPlugin);
                                switch (pluginModel.Type)
                                {
                                    case PluginType.RoyalMarket:
                                        // Max comes from the plugin's CardsAmount setting while
                                        // min stays 0, and int.Parse throws if the setting is not
                                        // a whole number. The card being played is left out of the
                                        // offer.
                                        maxNumberOfPreselectedCards = int.Parse(pluginModel.Settings["CardsAmount"]);
                                        cardsToShow.UnionWith(missionDataManager.HandCards.Where(x => x != missionCard.Id));
                                        return true;
                                }
                            }
                        }
                    }

                    break;
                }

                case CardType.Spell:
                {
                    var spells = missionCard.CardData.Spells;
                    // A null or empty spell list means no selection is needed.
                    if (spells == null || spells.Length == 0)
                    {
                        return false;
                    }
                    foreach (var spell in spells)
                    {
                        if (GlobalScope.GameDataManager.Spells.TryGetItem(spell, out var spellModel))
                        {
                            // KarmicDonation and AboveTheLaw both need exactly
                            // NumberOfCardsToRemove cards, so min is set equal to max. The first
                            // matching spell in the list wins, and spells missing from the table
                            // are skipped.
                            if (spellModel.SpellType == SpellType.KarmicDonation)
                            {
                                maxNumberOfPreselectedCards = int.Parse(spellModel.Settings["NumberOfCardsToRemove"]);
                                minNumberOfPreselectedCards = maxNumberOfPreselectedCards;
                                cardsToShow.UnionWith(missionDataManager.HandCards.Where(x => x != missionCard.Id));
                                return true;
                            }
                            else if (spellModel.SpellType == SpellType.AboveTheLaw)
                            {
                                maxNumberOfPreselectedCards = int.Parse(spellModel.Settings["NumberOfCardsToRemove"]);
                                minNumberOfPreselectedCards = maxNumberOfPreselectedCards;
                                // AboveTheLaw offers only the road cards in hand, as returned by
                                // AboveTheLawSpell.GetRoadCardsInHand.
                                cardsToShow.UnionWith(AboveTheLawSpell.GetRoadCardsInHand(missionDataManager));
                                return true;
                            }
                        }
                    }

                    break;
                }
            }

            // Reached for other card types and for tiles or spells with no matching plugin or
            // spell type.
            return false;
        }

        private static HashSet<Point> GetCampSuitableLocations(ICampData campData, IMissionDataManager missionDataManager)
        {
            // Illusionary Boreal camps may go on any available cell, and other camps only on road
            // cells. After that, every occupied or reserved cell is removed; a camp's own reserved
            // cell is left to the camp loop below.
            var result = campData.CampType == CampType.IllusionaryBoreal
                ? new HashSet<Point>(missionDataManager.AvailableLocations)
                : GetAllRoadLocations(missionDataManager);

            // All(...) is true for a reserved cell with no camp on it, so only reserved cells
            // without a camp are dropped here. The cost grows with reserved cells times camps.
            result.ExceptWith(missionDataManager.ReservedLocations.Keys.Where(x => missionDataManager.Camps.Values.All(camp => camp.Location != x)));

            foreach (var castlePart in missionDataManager.CastleParts.Values)
            {
                result.Remove(castlePart.Location);
            }

            foreach (var building in missionDataManager.Buildings.Values)
            {
                result.Remove(building.Location);
            }

            foreach (var buildingCastle in missionDataManager.BuildingCastles.Values)
            {
                result.Remove(buildingCastle.Location);
            }

            // A camp cell stays suitable only if it holds a camp of this same code that is not
            // full. For example, a half-filled camp of the card's code remains in the set, while a
            // full one or another code's camp is removed.
            foreach (var camp in missionDataManager.Camps.Values)
            {
                if (camp.CampCode != campData.Code || camp.IsFull)
                {
                    result.Remove(camp.Location);
                }
            }

            return result;
        }

        /// <summary>
        /// Starts from road cells plus nomad land cells, then removes cells holding castle parts,
        /// buildings other than fence parts, building castles or any camp. Reserved cells are not
        /// removed here.
        /// </summary>
        private static HashSet<Point> GetSpawnBuildingSuitableLocations(
            IMissionDataManager missionDataManager, INomadLandService nomadLandService)
        {
            var result = GetAllRoadLocations(missionDataManager);
            result.UnionWith(nomadLandService.NomadLandTiles);

            foreach (var castlePart in missionDataManager.CastleParts.Values)
            {
                result.Remove(castlePart.Location);
            }

            foreach (var building in missionDataManager.Buildings.Values)
            {
                // Fence parts do not block a building spawn, so their cells stay in the set.
                if (building.EntityType != EntityType.FencePart)
                {
                    result.Remove(building.Location);
                }
            }

            foreach (var buildingCastle in missionDataManager.BuildingCastles.Values)
            {
                result.Remove(buildingCastle.Location);
            }

            foreach (var warriorCamp in missionDataManager.Camps.Values)
            {
                result.Remove(warriorCamp.Location);
            }

            return result;
        }

        /// <summary>
        /// Only nomad land cells qualify. A cell is kept if it is that land's holiday building cell
        /// or holds no fence part; other kinds of building on the cell are not checked.
        /// </summary>
        private static HashSet<Point> GetHolidaySuitableLocations(
            IMissionDataManager missionDataManager, INomadLandService nomadLandService)
        {
            var result = new HashSet<Point>();
            foreach (var nomadLand in nomadLandService.NomadLands)
            {
                foreach (var tile in nomadLand.Locations)
                {
                    var holidayBuilding = nomadLand.HolidayBuilding;
                    var isHolidayLocation = holidayBuilding != null && holidayBuilding.Location == tile;
                    if (isHolidayLocation ||
                        !missionDataManager.BuildingsRepository.HasBuildingOnLocation(tile, EntityType.FencePart))
                    {
                        result.Add(tile);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the road-part locations into a new set, so callers can remove cells from it
        /// without changing mission data.
        /// </summary>
        private static HashSet<Point> GetAllRoadLocations(IMissionDataManager missionDataManager)
        {
            return new HashSet<Point>(missionDataManager.RoadParts.LocationsWithRoadPart);
        }

        /// <summary>
        /// Returns a new list of the items whose CanAddRune accepts the code, in source order.
        /// </summary>
        private static IEnumerable<IEntityWithRunes> GetAvailableRuneItems(
            IEnumerable<IEntityWithRunes> items, string runeCode)
        {
            var availableItems = new List<IEntityWithRunes>();
            foreach (var item in items)
            {
                if (item.CanAddRune(runeCode))
                {
                    availableItems.Add(item);
                }
            }

            return availableItems;
        }
        /// <summary>
        /// True as soon as one building implements IEntityCanTradeCard and accepts this card;
        /// buildings of other types are skipped.
        /// </summary>
        private static bool HasAvailableTrades(MissionCard missionCard, IMissionDataManager missionDataManager)
        {
            var hasAvailableTrades = false;
            foreach (var kvp in missionDataManager.Buildings)
            {
                if (kvp.Value is not IEntityCanTradeCard entityCanTradeCard || !entityCanTradeCard.CanTradeCard(missionCard))
                {
                    continue;
                }

                hasAvailableTrades = true;
                break;
            }

            return hasAvailableTrades;
        }
        /// <summary>
        /// Covers the same cases as GetSuitableLocations. Plain tiles stop at the first fitting
        /// cell, Spawn cards still build the whole set before calling Any, and other card types
        /// throw.
        /// </summary>
        private static bool HasSuitableLocations(ICardData cardData, IMissionDataManager missionDataManager, INomadLandService nomadLandService)
        {
            switch (cardData.CardType)
            {
                case CardType.Spawn:
                    return GetSuitableLocationsByTargets(
                        cardData.CardSpawnTargets,
                        cardData,
                        missionDataManager,
                        nomadLandService).Any();
                case CardType.Tile:
                    if (!string.IsNullOrEmpty(cardData.BorealUnitCode))
                    {
                        return GetBorealSuitableLocations(missionDataManager).Any();
                    }

                    foreach (var location in missionDataManager.AvailableLocations)
                    {
                        // Same reserved-cell rule as GetTileSuitableLocations; the two must match
                        // for CanPlayCard to agree with the placement set.
                        if (missionDataManager.ReservedLocations.TryGetValue(location, out var reservedLocation)
                            && (cardData.HasObstacles || !reservedLocation.CanSpawnTileWithRoads))
                        {
                            continue;
                        }

                        if (HasAvailableRotations(cardData.Code, location, missionDataManager))
                        {
                            return true;
                        }
                    }

                    return false;
            }

            throw new ArgumentOutOfRangeException();
        }
        /// <summary>
        /// Codes in this list always count as having no rotations; any other code falls back to the
        /// tile model's HasNoRotations flag. Adding a code here limits GetAvailableRotations to
        /// that tile's first fitting rotation.
        /// </summary>
        private static bool CardHasNoRotations(string cardCode, TileModel tileModel)
        {
            return cardCode switch
            {
               "castle_center"
               or "castle_center_town"
               or "castle_connector"
               or "castle_disconnectedside_x2_paral"
               or "field_road_straight"
               or "lumberjack_road_straight"
               or "mine_road_straight"
               or "road_crossway_x4"
               or "road_straight"
               or "road_straight_exh"
               or "tavern_road_straight"
               or "runesmith"
               or "runesmith_tier_2"
               or "market"
               or "library"
               or "library_tier_2"
               or "stoneworks"
               or "metallurgy"
               or "metallurgy_tier_2"
               or "blacksmith"
               or "village_road_straight"
               or "bastion_castle_heart"
               or "bastion_castle_heart_tier_2"
               or "bastion_sharpshooter"
               or "bastion_sharpshooter_tier_2"
               or "bastion_sniper"
               or "bastion_sniper_tier_2"
               or "bastion_runelord"
               or "bastion_runelord_tier_2"
               or "bastion_voidwalker"
               or "bastion_voidwalker_tier_2"
               or "bastion_voidwalker_tier_3"
               or "fountain"
               or "fountain_tier_2"
               or "runic_altar"
               or "kings_statue"
               or "kings_statue_tier_2"
               or "royal_market"
               or "royal_market_tier_2"
               or "royal_market_tier_3"
               or "alley_heroes"
               or "alley_heroes_tier_2"
               or "alley_heroes_tier_3"
               or "road_caravan_straight_exh"
               or "road_caravan_straight"
               or "barracks"
               or "barracks_tier_2"
               or "smallhouse_exh"
               or "smallhouse"
               or "smallhouse_tier_2"
               or "bazaar"
               or "bazaar_tier_2"
               or "bazaar_tier_3"
               or "arcofscribblers"
               or "arcofscribblers_tier_2"
               or "palace"
               or "palace_tier_2"
               or "smallhut"
               or "smallhut_tier_2"
               or "mystic_crypt"
               or "mystic_crypt_tier_2"
               or "orchard"
               or "orchard_tier_2"
               or "building_sphinx"
               or "building_sphinx_tier_2"
               or "pasture"
               or "pasture_tier_2"
               or "pasture_tier_3"
               or "fence_inner" => true,
               _ => tileModel.HasNoRotations,
            };
        }

        /// <summary>
        /// Runs the same side-matching test as GetAvailableRotations but returns on the first
        /// fitting rotation. It skips the one-rotation trim, which cannot change whether any
        /// rotation fits.
        /// </summary>
        public static bool HasAvailableRotations(
            string cardCode, Point location, IMissionDataManager missionDataManager)
        {
            var model = GameDataManager.Instance.Tiles.GetItem(cardCode);
            var neighborBorders = location.GetBorders();
            foreach (var rotation in Constants.EnumValues.Rotations)
            {
                var isSuitable = true;
                for (int i = 0; i < Constants.TileSideCount; i++)
                {
                    if (missionDataManager.Borders.TryGetValue(neighborBorders[i], out var neighbourGround)
                        && neighbourGround != model.Sides.GetShifted((int)rotation + i))
                    {
                        isSuitable = false;
                        break;
                    }
                }

                if (isSuitable)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The cell itself must be unreserved, and each of its top, bottom, left and right
        /// neighbours must pass IsLocationSuitableForBorealCircle. The &amp;&amp; chain stops at
        /// the first neighbour that fails.
        /// </summary>
        public static bool IsLocationSuitableForBoreal(
            Point location,
            Dictionary<Point, Tile> tiles,
            Dictionary<Border, GroundType> borders,
            Dictionary<Point, ReservedLocation> reservedLocations)
        {
            if (reservedLocations.ContainsKey(location))
            {
                return false;
            }

            return IsLocationSuitableForBorealCircle(
                       location.GetTop(), location, tiles, borders, reservedLocations) &&
                   IsLocationSuitableForBorealCircle(
                       location.GetBottom(), location, tiles, borders, reservedLocations) &&
                   IsLocationSuitableForBorealCircle(
                       location.GetLeft(), location, tiles, borders, reservedLocations) &&
                   IsLocationSuitableForBorealCircle(
                       location.GetRight(), location, tiles, borders, reservedLocations);
        }

        /// <summary>
        /// A neighbour passes when it has no tile, is not reserved, and each of its four borders is
        /// Field, absent from the map, or the border it shares with the boreal cell.
        /// </summary>
        private static bool IsLocationSuitableForBorealCircle(
            Point location,
            Point borealHouseLocation,
            Dictionary<Point, Tile> tiles,
            Dictionary<Border, GroundType> borders,
            Dictionary<Point, ReservedLocation> reservedLocations)
        {
            if (tiles.ContainsKey(location))
            {
                return false;
            }

            if (reservedLocations.ContainsKey(location))
            {
                return false;
            }

            return BorderIsFieldOrEmpty(location, borealHouseLocation, borders, location.GetTop()) &&
                   BorderIsFieldOrEmpty(location, borealHouseLocation, borders, location.GetBottom()) &&
                   BorderIsFieldOrEmpty(location, borealHouseLocation, borders, location.GetLeft()) &&
                   BorderIsFieldOrEmpty(location, borealHouseLocation, borders, location.GetRight());
        }

        /// <summary>
        /// The fourth argument is whichever neighbour of location is being checked, despite its
        /// name. The side that faces the boreal cell always passes; for example, the top
        /// neighbour's bottom side is never looked up.
        /// </summary>
        private static bool BorderIsFieldOrEmpty(
            Point location, Point borealHouseLocation, Dictionary<Border, GroundType> borders, Point topLocation)
        {
            if (topLocation == borealHouseLocation)
            {
                return true;
            }

            var topBorder = new Border(location, topLocation);
            // A border with no recorded ground, or with Field ground, passes; any other ground
            // type fails.
            if (!(borders.TryGetValue(topBorder, out var topGround) && topGround != GroundType.Field))
            {
                return true;
            }

            return false;
        }
    }
}

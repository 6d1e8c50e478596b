/*
 * Builds the set of map cells an area effect covers and, for perk effects, lists the castles,
 * buildings and camps standing in those cells. Perk codes are resolved to a PerkModel, then the
 * private GetPerkAreaEffectLocations picks the area shape from the perk's category: influence
 * zone, road, or the constant-range square. GetPerkAreaEffect then scans the castle service, the
 * mission data and the warrior service for each target kind the perk lists, testing each location
 * against the area set. The buff, spell, boreal and holiday variants build their areas directly
 * and leave the castle and camp lists unfilled. Null stands for "no area" throughout, so callers
 * must check it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers
{
    using Services;

    /// <summary>
    /// Finds the cells an effect covers and which castles, buildings and camps stand in them.
    /// </summary>
    public static class AreaEffectHelper
    {
        /// <summary>
        /// Returns only the covered cells and discards the area type; the result is null for an
        /// empty code, a World-only perk, or a road perk whose location lies on no road.
        /// </summary>
        public static HashSet<Point> GetPerkAreaEffectLocations(Point location, string areaEffectPerkCode, IMissionDataManager missionDataManager)
        {
            if (string.IsNullOrEmpty(areaEffectPerkCode))
            {
                // Null means no area here, and also the whole-world case returned by the private
                // overload.
                return null;
            }

            PerkModel perkModel = GameDataManager.Instance.Perks.GetItem(areaEffectPerkCode);
            return GetPerkAreaEffectLocations(location, missionDataManager, perkModel, out var _);
        }

        /// <summary>
        /// buildingModel is read without a check, so it must not be null.
        /// </summary>
        public static HashSet<Point> GetBuffAreaEffectLocations(Point location, IBuildingModel buildingModel)
        {
            if (string.IsNullOrEmpty(buildingModel.AreaEffectBuffCode))
            {
                return null;
            }

            // Buff areas are always the one-cell square range around the location, whatever the
            // buff code.
            var range = GetSquareRangeArea(location);
            return range;
        }

        /// <summary>
        /// Returns null when both codes are empty, or when the perk yields no area and no buff code
        /// is set. Only the perk path fills the castle, building and camp lists.
        /// </summary>
        public static AreaEffectView GetAreaEffect(Point location, string areaEffectPerkCode, string areaEffectBuffCode,
            IBuilding providerBuilding, IMissionDataManager missionDataManager, CastleService castleService,
            WarriorService warriorService)
        {
            AreaEffectView result = null;
            if (!string.IsNullOrEmpty(areaEffectPerkCode))
            {
                result = GetPerkAreaEffect(location, providerBuilding, missionDataManager, castleService, areaEffectPerkCode, warriorService);
            }

            if (!string.IsNullOrEmpty(areaEffectBuffCode))
            {
                var effectLocations = GetSquareRangeArea(location);

                // When both a perk and a buff apply, the buff square is merged into the perk area
                // instead of replacing it.
                if (result == null)
                {
                    result = new AreaEffectView(AreaType.Square, null)
                    { Locations = effectLocations };
                }
                else
                {
                    // A fresh set removes duplicates. For example, perk cells {A,B,C} merged with
                    // buff cells {C,D} give {A,B,C,D}.
                    result.Locations = new HashSet<Point>(result.Locations.Concat(effectLocations));
                }
            }

            return result;
        }

        /// <summary>
        /// Repeats the empty-code guard, so this method is safe to call with any code.
        /// </summary>
        private static AreaEffectView GetPerkAreaEffect(Point location, IBuilding providerBuilding, IMissionDataManager missionDataManager, CastleService castleService, string areaEffectPerkCode, WarriorService warriorService)
        {
            if (string.IsNullOrEmpty(areaEffectPerkCode))
            {
                return null;
            }

            PerkModel perkModel = GameDataManager.Instance.Perks.GetItem(areaEffectPerkCode);
            var areaLocations = GetPerkAreaEffectLocations(location, missionDataManager, perkModel, out var areaType);

            if (areaLocations == null)
            {
                return null;
            }

            var result = new AreaEffectView(areaType, null)
            { Locations = areaLocations };

            // Each target kind is checked on its own, so a perk with several targets can fill
            // several lists in one call.
            if (perkModel.Targets.Contains(PerkTarget.Castle))
            {
                foreach (var castleKeyValue in castleService.Castles)
                {
                    // A castle counts once as soon as any one of its parts is inside the area.
                    foreach (var castlePart in castleKeyValue.Value.CastleParts)
                    {
                        if (result.Locations.Contains(castlePart.Location))
                        {
                            result.Castles.Add(castleKeyValue.Key);
                            // Stops scanning this castle's parts, so the same castle key is never
                            // added twice.
                            break;
                        }
                    }
                }
            }

            if (perkModel.Targets.Contains(PerkTarget.Building))
            {
                foreach (var buildingKeyValue in missionDataManager.Buildings)
                {
                    // The building that provides the effect is never its own target.
                    if (providerBuilding != null && buildingKeyValue.Key == providerBuilding.Id)
                    {
                        continue;
                    }

                    // Null TargetTags means any building matches; otherwise at least one tag must
                    // be shared.
                    if (perkModel.TargetTags != null &&
                        !perkModel.TargetTags.Intersect(buildingKeyValue.Value.Tags).Any())
                    {
                        continue;
                    }

                    if (result.Locations.Contains(buildingKeyValue.Value.Location))
                    {
                        result.Buildings.Add(buildingKeyValue.Key);
                    }
                }
            }

            if (perkModel.Targets.Contains(PerkTarget.BuildingCastle))
            {
                foreach (var buildingKeyValue in missionDataManager.BuildingCastles)
                {
                    if (providerBuilding != null && buildingKeyValue.Key == providerBuilding.Id)
                    {
                        continue;
                    }

                    if (perkModel.TargetTags != null &&
                        !perkModel.TargetTags.Intersect(buildingKeyValue.Value.Tags).Any())
                    {
                        continue;
                    }

                    if (result.Locations.Contains(buildingKeyValue.Value.Location))
                    {
                        // Castle-like buildings go into the same Buildings list as ordinary ones.
                        result.Buildings.Add(buildingKeyValue.Key);
                    }
                }
            }

            // Unit targets cover both the mission camps and the boreal camps from the warrior
            // service. Both are stored as camp objects rather than ids.
            if (perkModel.Targets.Contains(PerkTarget.Unit))
            {
                foreach (var camp in missionDataManager.Camps.Values)
                {
                    if (result.Locations.Contains(camp.Location))
                    {
                        result.Camps.Add(camp);
                    }
                }

                foreach (var boreal in warriorService.BorealCamps)
                {
                    if (result.Locations.Contains(boreal.Value.Location))
                    {
                        result.BorealCamps.Add(boreal.Value);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the perk path, this overload uses the supplied game data manager and a
        /// spell-specific range instead of the constant one.
        /// </summary>
        public static AreaEffectView GetAreaEffect(Point location, string[] cardModelSpells, IGameDataManager gameDataManager, IMissionDataManager missionDataManager)
        {
            AreaEffectView result = null;
            // Each Orchard spell replaces the previous result, so with several only the last one
            // is returned; null if none is an Orchard.
            foreach (var spellCode in cardModelSpells)
            {
                SpellModel spellModel = gameDataManager.Spells.GetItem(spellCode);
                // Spells of any other type are skipped and do not clear an earlier Orchard result.
                if (spellModel.SpellType == SpellType.Orchard)
                {
                    result = new AreaEffectView(AreaType.Square, null);
                    // int.Parse throws on a non-numeric ZoneRange value, so the spell settings
                    // must hold a valid integer.
                    int size = int.Parse(spellModel.Settings["ZoneRange"]);
                    result.Locations = location.GetSquareRangeHashSet(size);

                    foreach (var kvp in missionDataManager.Buildings)
                    {
                        // Only buildings tagged "Orchard" are collected. Castles and camps are not
                        // scanned here.
                        if (kvp.Value.Tags.Contains("Orchard"))
                        {
                            if (result.Locations.Contains(kvp.Value.Location))
                            {
                                result.Buildings.Add(kvp.Value.Id);
                            }
                        }
                    }
                    
                }
            }

            return result;
        }

        private static HashSet<Point> GetPerkAreaEffectLocations(Point location, IMissionDataManager missionDataManager, PerkModel perkModel, out AreaType areaType)
        {
            // areaType stays Undefined only on the World-only null return. A perk that lists World
            // together with other targets falls through to the category checks.
            areaType = AreaType.Undefined;
            // A perk targeting only World has no locations, so callers receive null.
            if (perkModel.Targets.Count == 1 && perkModel.Targets[0] == PerkTarget.World)
            {
                // весь мир
                return null;
            }

            if (perkModel.PerkCategory == PerkCategory.Zone)
            {
                areaType = AreaType.InfluenceZone;
                // Returns whatever the influence zone lookup gives for this location, and the area
                // type is already set to InfluenceZone.
                return missionDataManager.InfluenceZones.GetZoneByLocation(location);
            }
            else if (perkModel.PerkCategory == PerkCategory.Road)
            {
                areaType = AreaType.Road;
                // The first road containing the location wins; null if the location is on no road.
                Road road = missionDataManager.Roads.Values.FirstOrDefault(x => x.Locations.Contains(location));
                return road?.Locations;
            }

            // Any category other than Zone or Road falls back to the square range.
            areaType = AreaType.Square;
            return GetSquareRangeArea(location);
        }

        private static HashSet<Point> GetSquareRangeArea(Point location)
        {
            // Constants.AreaEffectRange is the range for every square area here except the Orchard
            // spell, which reads its own ZoneRange.
            return location.GetSquareRangeHashSet(Constants.AreaEffectRange);
        }

        public static AreaEffectView GetBorealAreaEffect(Point location)
        {
            var effectLocations = new HashSet<Point>();
            // Fills the new set with the cells within circle range 1 of the location. No targets
            // are collected for boreal areas.
            location.GetCircleRangeHashSet(1, effectLocations);
            return new AreaEffectView(AreaType.BorealZone, effectLocations);
        }

        public static AreaEffectView GetHolidayAreaEffect(Point location, INomadLandService nomadLandService)
        {
            // The lookup result is dereferenced directly, so the location must belong to some
            // nomad land.
            NomadLand nomadLand = nomadLandService.GetNomadLandByLocation(location);
            // Uses the BorealZone area type for the whole nomad land found at the location.
            return new AreaEffectView(AreaType.BorealZone, nomadLand.Locations);
        }
    }
}

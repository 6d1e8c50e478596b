using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Helpers.SpellPlayStrategies;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Transactions.Cards;
using Orx.Core.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.LocalizationData;

namespace Orx.Host
{
    public partial class HostSession
    {
        partial void RegisterCardCommands()
        {
            _commands["hand"] = _ =>
            {
                if (RequireCardMission())
                {
                    PrintHand();
                }
            };
            _commands["play"] = args =>
            {
                if (RequireCardMission())
                {
                    var card = HandCard(args[1]);
                    var pick = Array.IndexOf(args, "pick");
                    var end = pick < 0 ? args.Length : pick;
                    var rot = Array.FindIndex(args, 0, end, x => x is "rot" or "on");
                    var placeArgs = rot < 0 ? end : rot;
                    if (placeArgs == 3 || placeArgs > 4 || rot >= 0 && (placeArgs != 4 || end != rot + 2))
                    {
                        throw new FormatException();
                    }

                    Point? location = placeArgs == 4 ? new Point(int.Parse(args[2]), int.Parse(args[3])) : (Point?)null;
                    Rotation? rotation = rot < 0 || args[rot] != "rot" ? null : ParseRotation(args[rot + 1]);
                    int? on = rot < 0 || args[rot] != "on" ? null : int.Parse(args[rot + 1]);
                    var picked = pick < 0 ? null : args.Skip(pick + 1).Select(HandCard).ToList();
                    if (card != null && (picked == null || !picked.Contains(null)) && PlayCard(card, location, picked, rotation, on))
                    {
                        PrintMission();
                    }
                }
            };
            _commands["give"] = args =>
            {
                if (RequireCardMission())
                {
                    Mission.PlayerDeckService.AddCardToHand(GameDataManager.Cards.GetItem(args[1]));
                    PrintHand();
                }
            };
            _commands["places"] = args =>
            {
                if (RequireCardMission() && HandCard(args[1]) is MissionCard card)
                {
                    _output.WriteLine(NeedsPlace(card) ? $"{card.CardData.Code} fits at: {PlacesText(card)}" : $"{card.CardData.Code} needs no target: play {args[1]}, or play {args[1]} x y to drop it on a cell");
                }
            };
            _commands["trade"] = args =>
            {
                if (RequireCardMission() && HandCard(args[1]) is MissionCard card)
                {
                    // The hand screen trades only a card it could play.
                    if (!card.CanPlay)
                    {
                        _output.WriteLine($"trade: {card.CardData.Code} cannot be played: {card.CanPlayErrorMessage}");
                        return;
                    }

                    // The card is dropped on the building that trades it; the player names it where
                    // several can.
                    var traders = Mission.MissionDataManager.Buildings.Values.OfType<IEntityCanTradeCard>().Where(x => x.CanTradeCard(card)).ToList();
                    var at = args.Length == 2 ? (Point?)null : args.Length == 4 ? new Point(int.Parse(args[2]), int.Parse(args[3])) : throw new FormatException();
                    var trader = at == null ? traders.Count == 1 ? traders[0] : null : traders.FirstOrDefault(x => x.Location == at.Value);
                    if (trader == null)
                    {
                        var where = string.Join(", ", traders.Select(x => $"{x.Location.X} {x.Location.Y}"));
                        _output.WriteLine(traders.Count == 0 ? $"trade: no building trades {card.CardData.Code}"
                            : $"trade: {card.CardData.Code} is traded at one of: {where}; try trade {args[1]} x y");
                        return;
                    }

                    Mission.PlayerDeckService.TradeCard(card, trader);
                    _output.WriteLine($"traded {card.CardData.Code} at {trader.Location.X} {trader.Location.Y}");
                    PrintMission();
                }
            };
            _commands["discard"] = args =>
            {
                if (RequireCardMission() && HandCard(args[1]) is MissionCard card)
                {
                    Mission.PlayerDeckService.DiscardCard(card);
                    _output.WriteLine($"discarded {card.CardData.Code}");
                    PrintMission();
                }
            };
            _commands["redraw"] = _ =>
            {
                if (!RequireCardMission())
                {
                    return;
                }

                if (!Mission.RedrawService.CanResetHand())
                {
                    _output.WriteLine("redraw: the hand cannot be redrawn now");
                    return;
                }

                Mission.TransactionService.Process(new RedrawTransaction());
                _output.WriteLine($"redrawn; the next redraw brings the waves {Mission.RedrawService.CurrentRedrawWaveSpawnPenalty}s nearer");
                PrintHand();
            };
        }

        private MissionEnvironmentVariables _buildingViewsMission;

        private bool RequireCardMission()
        {
            if (!RequireRunningMission())
            {
                return false;
            }

            EnsureBuildingViews();
            return true;
        }

        /// <summary>
        /// The engine's building views: each building added to the mission gets its view as its
        /// mediator before its plugins are set (a trade plugin tells its view it is active).
        /// Set up when a mission starts.
        /// </summary>
        private void EnsureBuildingViews()
        {
            if (_buildingViewsMission == Mission)
            {
                return;
            }

            _buildingViewsMission = Mission;
            Mission.MissionMessenger.OnBuildingAdded += (_, e) =>
            {
                if (e.Building is IBaseEntityWithMediator building)
                {
                    building.SetEventsMediator(new BuildingView());
                }
            };
            // The mission screen sends the map notices held back while the scope was built once
            // its views exist; later notices are then sent as they happen.
            Mission.MissionMessenger.SendInitialMessages();
        }

        private sealed class TileView : ITileMediator
        {
            public static readonly TileView Instance = new TileView();

            public void IsNeutralChanged(bool isNeutral) { }
        }

        private class BuildingView : IBaseBuildingMediator
        {
            public void OnModelChanged() { }
            public void OnBuildingStateChanged(Orx.Core.Domain.Enums.BuildingState oldState) { }
            public void BecomeContractFlagCarrier() { }
            public void TradePluginActivated() { }
            public void OnRevealed() { }
            public void OnRestored() { }
            public void OnResurrected() { }
            public void OnDestroyed() { }
            public void OnForceDestroyed() { }
            public void OnHealed() { }
            public void OnDisposed() { }
        }

        private void PrintHand()
        {
            var data = Mission.MissionDataManager;
            for (var i = 0; i < data.HandCards.Count; i++)
            {
                var card = data.MissionCards[data.HandCards[i]];
                var cardData = card.CardData;
                var price = card.PlayPrice.GoldPrice + (cardData.CorruptionPrice != 0 ? $" (+{cardData.CorruptionPrice} corruption)" : "");
                var playable = card.CanPlay ? "playable" : $"not playable: {card.CanPlayErrorMessage}";
                _output.WriteLine($"{i}: {cardData.Code} [{cardData.CardType}] cost {price}, {playable}");
                // A built description where DescriptionBuilderFactory has one, else the plain text.
                var description = cardData.Description ?? LocalizationDataManager.Translate(cardData.DescriptionTranslation);
                if (!string.IsNullOrEmpty(description))
                {
                    _output.WriteLine($"   {description}");
                }
            }

            // The hand screen shows the discard pile, the free redraws left and as many of the
            // deck's next cards as the world lets it preview.
            if (data.DiscardedCards.Count > 0)
            {
                _output.WriteLine($"discard: {string.Join(", ", data.DiscardedCards.Select(x => data.MissionCards[x].CardData.Code))}");
            }

            if (Mission.RedrawService.RedrawsLeft > 0)
            {
                _output.WriteLine($"free redraws {Mission.RedrawService.RedrawsLeft}");
            }

            if (data.World.PreviewCardCount > 0)
            {
                _output.WriteLine($"next: {string.Join(", ", data.DeckCards.Take(data.World.PreviewCardCount).Select(x => data.MissionCards[x].CardData.Code))}");
            }
        }

        private MissionCard HandCard(string index)
        {
            var hand = Mission.MissionDataManager.HandCards;
            var i = int.Parse(index);
            if (i < 0 || i >= hand.Count)
            {
                _output.WriteLine($"no card {i} in a hand of {hand.Count}");
                return null;
            }

            return Mission.MissionDataManager.MissionCards[hand[i]];
        }

        /// <summary>
        /// The places the card screen offers: map cells for tiles and spawn cards, the towers for
        /// tower cards, the castles and camps for runes, the entities the spell's strategy accepts
        /// for spells with targets.
        /// </summary>
        public IEnumerable<Point> PlacesFor(MissionCard card)
        {
            var cardData = card.CardData;
            var data = Mission.MissionDataManager;
            switch (cardData.CardType)
            {
                case CardType.Tile:
                case CardType.Spawn:
                    return CardPlayHelper.GetSuitableLocations(cardData, data, Mission.NomadLandService)
                        .OrderBy(x => x.X).ThenBy(x => x.Y);
                default:
                    return DroppedOnCell(card) ? Mission.MissionDataManager.Mission.Map.GetTilePointsInside().OrderBy(x => x.X).ThenBy(x => x.Y)
                        : Targets(card).SelectMany(Locations).Distinct();
            }
        }

        /// <summary>
        /// The targets of the card on one cell, in the order places lists them.
        /// </summary>
        public List<IDomainEntity> TargetsAt(MissionCard card, Point place) =>
            Targets(card).Where(x => Locations(x).Contains(place)).ToList();

        private static string TargetName(IDomainEntity target) => target switch
        {
            IUnit unit => $"{unit.Data.Code} at {unit.Position.x:0.0},{unit.Position.y:0.0} {unit.CurrentHealth}/{unit.Health}",
            Orx.Core.Domain.Buildings.TowerBuilding.Tower tower => $"{tower.BuildingModel.Code} at {tower.Position.x:0.0},{tower.Position.y:0.0}",
            _ => target.GetType().Name,
        };

        /// <summary>
        /// Where an entity can be dropped on: its location, or every tile of a road or castle.
        /// </summary>
        private static IEnumerable<Point> Locations(IDomainEntity entity) =>
            entity is IEntityWithLocation withLocation ? new[] { withLocation.Location }
            : entity is IEffectRecipient structure ? structure.Locations
            : entity is CirclePlatform platform ? new[] { platform.Location }
            : Enumerable.Empty<Point>();

        /// <summary>
        /// The entities a card can be played on, as the screen's drag targets are.
        /// </summary>
        private IEnumerable<IDomainEntity> Targets(MissionCard card)
        {
            var cardData = card.CardData;
            var castles = Mission.CastleService.Castles.Values;
            switch (cardData.CardType)
            {
                case CardType.AllTower:
                    return CardPlayHelper.GetCastleForAllTowerCard(Mission.CastleService).SelectMany(x => x.CastleParts);
                case CardType.Tower:
                    return Mission.CastleService.Towers.Where(x => x.CanBeReplaced(cardData.SpawnObjectCode));
                case CardType.Rune:
                    return CardPlayHelper.GetTargetItemForRune(GameDataManager.Runes[cardData.RuneCode], Mission.MissionDataManager, Mission.CastleService)
                        .OfType<IDomainEntity>();
            }

            var strategy = card.SpellPlayStrategy;
            if (strategy == null)
            {
                return Enumerable.Empty<IDomainEntity>();
            }

            var data = Mission.MissionDataManager;
            var entities = castles.SelectMany(x => x.CastleParts).Cast<IDomainEntity>()
                .Concat(castles)
                .Concat(data.Camps.Values.OfType<IDomainEntity>())
                .Concat(data.Buildings.Values)
                .Concat(data.BuildingCastles.Values)
                .Concat(data.Roads.Values)
                .Concat(data.Orx.Values.OfType<IDomainEntity>())
                .Concat(Mission.WarriorService.BorealUnits.Values.OfType<IDomainEntity>())
                .Concat(Mission.CircleService.CirclePlatforms.Values);
            return entities.Where(x => strategy.CanPlayOnTarget(cardData, x));
        }

        /// <summary>
        /// Whether the card is dropped on a place: a tile or spawn card on a cell, a tower, rune or
        /// targeted spell on its target. An adviser and the spells whose strategies take no
        /// target are cast on nothing, but for the pasture and cheese dairy, dropped on a cell.
        /// </summary>
        public static bool NeedsPlace(MissionCard card)
        {
            var type = card.CardData.CardType;
            var strategy = card.SpellPlayStrategy;
            return type == CardType.Tile || type == CardType.Spawn || type == CardType.Tower || type == CardType.AllTower ||
                   !(type == CardType.Adviser || strategy is NoTargetSpellPlayStrategy && !DroppedOnCell(card) ||
                     strategy is AboveTheLawSpellPlayStrategy || strategy is AntiRoadSpellPlayStrategy);
        }

        /// <summary>
        /// The spells that take no target but a cell of the map: SpellFactory builds them only
        /// with a location.
        /// </summary>
        private static bool DroppedOnCell(MissionCard card) =>
            card.SpellPlayStrategy is NoTargetSpellPlayStrategy { SpellType: SpellType.Pasture or SpellType.CheeseDairy };

        /// <summary>
        /// The places as places lists them: "x y", with the rotations to choose from where a tile
        /// fits there in several ("x y rot 0|90") and the targets where several share the cell
        /// ("x y on 0|1 (orx_grunt at 1.2,3.4 30/30; ...)"); a spell dropped on a cell of the map
        /// names the map's bounds.
        /// </summary>
        private string PlacesText(MissionCard card)
        {
            if (DroppedOnCell(card))
            {
                var map = Mission.MissionDataManager.Mission.Map;
                return $"any cell of the map, x from {-map.XLength} to {map.XLength}, y from {-map.YLength} to {map.YLength}";
            }

            var places = PlacesFor(card).Select(x =>
            {
                var rotations = card.CardData.CardType == CardType.Tile ? Rotations(card, x) : null;
                var targets = card.CardData.CardType is CardType.Tile or CardType.Spawn ? null : TargetsAt(card, x);
                return $"{x.X} {x.Y}" + (rotations?.Count > 1 ? $" rot {string.Join("|", rotations.Select(RotationText))}" : "") +
                       (targets?.Count > 1 ? $" on {string.Join("|", Enumerable.Range(0, targets.Count))} ({string.Join("; ", targets.Select(TargetName))})" : "");
            }).ToList();
            return places.Count == 0 ? "nowhere" : string.Join(", ", places);
        }

        private List<Rotation> Rotations(MissionCard card, Point place) =>
            CardPlayHelper.GetAvailableRotations(card.CardData.Code, place, Mission.MissionDataManager) ?? new List<Rotation>();

        public static string RotationText(Rotation rotation) => rotation.ToString().Substring(nameof(Rotation).Length);

        private static Rotation ParseRotation(string text) =>
            Enum.TryParse<Rotation>(nameof(Rotation) + text, out var rotation) && Enum.IsDefined(rotation) ? rotation : throw new FormatException();

        /// <summary>
        /// Plays a hand card as the card screen does once the player drops it: a tile (in the
        /// rotation the player names where several fit) or spawn card on a suitable cell, a tower
        /// card on its tower, a rune on its castle or camp, a spell on its target (the one named by
        /// on where several share the cell) or on nothing. A card that needs a place and gets none
        /// lists its places and is not played.
        /// </summary>
        public bool PlayCard(MissionCard card, Point? location, List<MissionCard> picked = null, Rotation? rotation = null, int? on = null)
        {
            var cardData = card.CardData;
            if (!card.CanPlay)
            {
                _output.WriteLine($"play: {cardData.Code} cannot be played: {card.CanPlayErrorMessage}");
                return false;
            }

            var handIndex = Mission.MissionDataManager.HandCards.IndexOf(card.Id);
            if (location == null && NeedsPlace(card))
            {
                _output.WriteLine($"play: {cardData.Code} is dropped on a place: try play {handIndex} x y; it fits at: {PlacesText(card)}");
                return false;
            }

            // Some cards first have the player pick other cards of the hand, as the card screen asks.
            HashSet<Guid> preselectedCards = null;
            if (CardPlayHelper.CardNeedPreselectedCards(card, Mission.MissionDataManager, out var maxPicked, out var minPicked, out var cardsToShow))
            {
                preselectedCards = new HashSet<Guid>((picked ?? new List<MissionCard>()).Select(x => x.Id));
                if (preselectedCards.Count < minPicked || preselectedCards.Count > maxPicked || !preselectedCards.IsSubsetOf(cardsToShow))
                {
                    var hand = Mission.MissionDataManager.HandCards;
                    _output.WriteLine($"play: {cardData.Code} needs {minPicked} to {maxPicked} picked cards of " +
                                      string.Join(", ", cardsToShow.Select(x => hand.IndexOf(x))) + $"; try play {handIndex} ... pick <i>...");
                    return false;
                }
            }

            var data = Mission.MissionDataManager;
            ITransaction transaction;
            IDomainEntity target = null;
            if (cardData.CardType == CardType.Tile || cardData.CardType == CardType.Spawn)
            {
                var place = location.Value;
                if (!PlacesFor(card).Contains(place))
                {
                    _output.WriteLine($"play: {cardData.Code} does not fit at {place.X} {place.Y}; it fits at: {PlacesText(card)}");
                    return false;
                }

                if (cardData.CardType == CardType.Tile)
                {
                    // The player turns the tile; where only one rotation fits there is nothing to choose.
                    var rotations = Rotations(card, place);
                    var chosen = rotation ?? (rotations.Count == 1 ? rotations[0] : (Rotation?)null);
                    if (chosen == null || !rotations.Contains(chosen.Value))
                    {
                        _output.WriteLine($"play: {cardData.Code} at {place.X} {place.Y} fits in rotation {string.Join(", ", rotations.Select(RotationText))}; " +
                                          $"try play {handIndex} {place.X} {place.Y} rot <n>");
                        return false;
                    }

                    transaction = new PlayTileCardTransaction(card, chosen.Value, place, preselectedCards);
                }
                else if (cardData.CardSpawnObject == CardSpawnObject.Camp)
                {
                    transaction = new PlayCampCardTransaction(card, place);
                }
                else
                {
                    var building = cardData.SpawnObjectBuildingModel.GenerateTileBuildingToSummon(place, data);
                    transaction = new PlaySpawnBuildingCardTransaction(card, building, place);
                }
            }
            else
            {
                // A card cast on nothing may still be dropped on a cell; the pasture and cheese dairy
                // always are (their gold rises there).
                if (location != null && DroppedOnCell(card) && !PlacesFor(card).Contains(location.Value))
                {
                    _output.WriteLine($"play: {cardData.Code} does not fit at {location.Value.X} {location.Value.Y}; it fits at: {PlacesText(card)}");
                    return false;
                }

                if (location != null && NeedsPlace(card) && !DroppedOnCell(card))
                {
                    // The player names the target where several share the cell.
                    var targets = TargetsAt(card, location.Value);
                    target = on.HasValue ? targets.ElementAtOrDefault(on.Value) : targets.Count == 1 ? targets[0] : null;
                    if (target == null)
                    {
                        var at = $"{location.Value.X} {location.Value.Y}";
                        _output.WriteLine(on.HasValue || targets.Count == 0
                            ? $"play: no target{(on.HasValue ? $" {on}" : "")} for {cardData.Code} at {at}; it fits at: {PlacesText(card)}"
                            : $"play: {cardData.Code} at {at} has {targets.Count} targets: {string.Join("; ", targets.Select((x, i) => $"{i} {TargetName(x)}"))}; " +
                              $"try play {handIndex} {at} on <n>");
                        return false;
                    }
                }

                switch (cardData.CardType)
                {
                    case CardType.Tower:
                        ((Orx.Core.Domain.Buildings.TowerBuilding.Tower)target).ChangeModel(GameDataManager.Towers.GetItem(cardData.SpawnObjectCode));
                        break;
                    case CardType.AllTower:
                        Mission.CastleService.Castles.Values.First(x => x.CastleParts.Contains(target)).ReplaceAllTowers(cardData.SpawnObjectCode);
                        break;
                    case CardType.Rune:
                        ((IEntityWithRunes)target).AddRune(cardData.RuneCode);
                        break;
                }

                transaction = new PlayCardTransaction(card, location, target, preselectedCards);
            }

            EnsureBuildingViews();
            // The map view gives every tile on the map its view; a neutral tile tells it when it
            // becomes the player's.
            foreach (var tile in data.Tiles.Values)
            {
                tile.SetMediator(TileView.Instance);
            }

            // The played card rides along the whole chain: plugins and boreal camps read it.
            Mission.TransactionService.Process(transaction, new TransactionContext(card));
            _output.WriteLine($"played {cardData.Code}{(location == null ? "" : $" at {location.Value.X} {location.Value.Y}")}" +
                              $"{(target == null ? "" : $" on {TargetName(target)}")}");
            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using Orx.Core.Domain;
using Orx.Core.Common.Extensions;
using Orx.Core.Common;
using System.Linq;
using System.IO;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Host;
using Xunit;

// The scopes are static: tests that start and end them must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Orx.Core.Tests
{
    /// <summary>
    /// The game's scopes are static, as the engine keeps them: every test shares one started host
    /// on the shipped data and a storage folder of its own.
    /// </summary>
    public static class GameFixture
    {
        private static readonly Lazy<HostSession> _session = new Lazy<HostSession>(() =>
        {
            var session = new HostSession(DataDirectory, NewStorageDirectory(), TextWriter.Null);
            session.Start("de");
            return session;
        });

        public static HostSession Session => _session.Value;

        /// <summary>
        /// A campaign of one mission whose board has no soils, vaults, side buildings or
        /// decorations and keeps its villages away from the castle: the castle's four sides are
        /// free ground and nothing but what a test lays pays gold, whatever the run's seed.
        /// </summary>
        public const string BoardCampaign = "campaign_board";

        public static string DataDirectory
        {
            get
            {
                var directory = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(directory, "Orx.slnx")))
                {
                    directory = Path.GetDirectoryName(directory);
                }

                return Path.Combine(directory, "data");
            }
        }

        /// <summary>
        /// Starts a new run of the campaign with the faction (unlocked first when it is not the
        /// one every player has), with the card or artifact added to it, and starts its first
        /// mission node as a mission.
        /// </summary>
        public static HostSession StartMission(string campaignCode = "campaign_main", string fraction = "medieval",
            string subFraction = null, string campaignCard = null, string artifact = null)
        {
            var session = Session;
            session.EndMission();
            if (fraction != "medieval")
            {
                GlobalScope.FractionService.TryUnlockFaction(fraction);
            }

            CampaignScope.Start();
            var campaignService = CampaignScope.CampaignService;
            subFraction ??= session.GameDataManager.Fractions[fraction].SubFractions[0].Code;
            campaignService.StartCampaign(campaignCode, fraction, subFraction, new List<string>(), withForce: true);
            if (campaignService.CrownShop != null)
            {
                campaignService.CrownShopClosedByUser();
            }

            // A mission's weather is drawn at random and Rain shortens the towers' range; the tests
            // start in clear weather, as a question's answer can set it.
            campaignService.SetWeatherToNextMission("Clear");
            if (campaignCard != null)
            {
                campaignService.AddCard(campaignCard);
            }

            if (artifact != null)
            {
                campaignService.Campaign.Artifacts.Add(artifact);
            }

            EnterMission(session);
            return session;
        }

        /// <summary>
        /// Starts the mission of the campaign's next mission node, answering the question before
        /// it with its first answer, as the player would.
        /// </summary>
        public static void EnterMission(HostSession session)
        {
            session.Execute("mission start");
            if (CampaignScope.CampaignService.Campaign.CurrentQuestion is { IsPassed: false })
            {
                session.Execute("answer 0");
                session.Execute("mission start");
            }

            Assert.True(session.IsMissionRunning);
        }

        /// <summary>
        /// Puts the card into the hand, as a spell that adds a card does, and returns its index.
        /// </summary>
        public static int Give(HostSession session, string cardCode)
        {
            session.Execute("give " + cardCode);
            return session.Mission.MissionDataManager.HandCards.Count - 1;
        }

        /// <summary>
        /// Puts the card into the hand, waits for the gold it costs and plays it, on the given place
        /// (else on the first place the host lists for a card that needs one), in the given
        /// rotation of a tile and on the first target where several share the place.
        /// </summary>
        public static MissionCard Play(HostSession session, string cardCode, Point? at = null, Rotation? rotation = null)
        {
            var data = session.Mission.MissionDataManager;
            var index = Give(session, cardCode);
            var card = data.MissionCards[data.HandCards[index]];
            while (session.Mission.GoldService.CurrentGold < card.PlayPrice.GoldPrice)
            {
                session.Tick(1);
            }

            at ??= HostSession.NeedsPlace(card) && card.CanPlay ? session.PlacesFor(card).Cast<Point?>().FirstOrDefault() : null;
            session.Execute($"play {index}{(at == null ? "" : $" {at.Value.X} {at.Value.Y}")}" +
                            $"{(rotation == null ? "" : $" rot {HostSession.RotationText(rotation.Value)}")}" +
                            $"{(at != null && session.TargetsAt(card, at.Value).Count > 1 ? " on 0" : "")}");
            return card;
        }

        /// <summary>
        /// The tester's pick where a tile fits at the cell in several rotations: the first one
        /// (the camp's nomad land side, a tower's castle side then faces a free neighbour).
        /// </summary>
        public static Rotation FirstRotation(HostSession session, string tileCode, Point at) =>
            CardPlayHelper.GetAvailableRotations(tileCode, at, session.Mission.MissionDataManager)[0];

        /// <summary>
        /// Lays the castle gate (or another castle tile) on a side of the start castle with free
        /// ground beyond it and returns where it lies.
        /// </summary>
        public static Point PlayGate(HostSession session, string tileCard = "tile_castle_gate")
        {
            var gate = FreeSide(session, 2);
            Play(session, tileCard, gate);
            Assert.True(session.Mission.MissionDataManager.Tiles.ContainsKey(gate));
            return gate;
        }

        /// <summary>
        /// Leaves no run behind, as the player leaving the mission and giving up the run would,
        /// and closes the campaign scope so the next start builds it on the current global services.
        /// </summary>
        public static void EndRun()
        {
            Session.EndMission();
            if (CampaignScope.CampaignService?.Campaign != null)
            {
                CampaignScope.CampaignService.AbandonRun();
            }

            CampaignScope.End();
        }

        /// <summary>
        /// Plays the boreal camp's tile card on the first cell its places offer, or on the given
        /// one, and returns the camp's unit.
        /// </summary>
        public static BaseBorealUnit PlayBorealCamp(HostSession session, string tileCode, Point? at = null)
        {
            var units = session.Mission.WarriorService.BorealUnits;
            var before = units.Keys.ToList();
            Play(session, tileCode, at);
            return (BaseBorealUnit)units.Single(x => !before.Contains(x.Key)).Value;
        }

        /// <summary>
        /// Lays two nomad camp tiles facing each other beside the castle, which closes a nomad
        /// land of two tiles, and returns the land.
        /// </summary>
        public static NomadLand MakeNomadLand(HostSession session)
        {
            var data = session.Mission.MissionDataManager;
            var side = FreeSide(session, 2);
            session.Execute($"play {Give(session, "tile_castle_wall")} {side.X} {side.Y}");
            var first = new Point(2 * side.X, 2 * side.Y);
            Play(session, "tile_nomad_camp", first, FirstRotation(session, "tile_nomad_camp", first));
            var open = first.GetNeighbours().First(x =>
                data.Borders.TryGetValue(new Border(first, x), out var ground) && ground == GroundType.NomadLand);
            session.Execute($"play {Give(session, "tile_nomad_camp")} {open.X} {open.Y}");
            return Assert.Single(session.Mission.NomadLandService.NomadLands);
        }

        /// <summary>
        /// A side of the start castle with free ground out to the reach-th tile beyond it.
        /// </summary>
        public static Point FreeSide(HostSession session, int reach)
        {
            var data = session.Mission.MissionDataManager;
            return new[] { new Point(0, -1), new Point(0, 1), new Point(1, 0), new Point(-1, 0) }
                .First(x => Enumerable.Range(2, reach - 1).All(i => new Point(i * x.X, i * x.Y).GetBorders().All(b => !data.Borders.ContainsKey(b))));
        }

        /// <summary>
        /// Ticks the mission and gathers, per unit code, every state code and alive state its
        /// units (orx, bosses, caravans and camp units) went through.
        /// </summary>
        public static Dictionary<string, HashSet<string>> Watch(HostSession session, float seconds)
        {
            var units = new HashSet<IUnit>();
            var seen = new Dictionary<string, HashSet<string>>();
            for (var time = 0f; time < seconds && session.IsMissionRunning; time += HostSession.TickStepSeconds)
            {
                session.Tick(HostSession.TickStepSeconds);
                units.UnionWith(session.MapUnits());
                foreach (var unit in units)
                {
                    if (!seen.TryGetValue(unit.Data.Code, out var states))
                    {
                        seen[unit.Data.Code] = states = new HashSet<string>();
                    }

                    states.Add(HostSession.StateCode(unit));
                    states.Add(unit.AliveState.ToString());
                }
            }

            return seen;
        }

        public static string NewStorageDirectory() =>
            Path.Combine(Path.GetTempPath(), "orx-tests-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// The gold generators the mission adds from now on, with their gold and place, as the map
    /// view sees them.
    /// </summary>
    public sealed class GoldGenerators : IOnMissionGoldGeneratorAddedConsumer
    {
        public readonly List<(int Gold, Point Location)> Added = new List<(int, Point)>();
        public Guid Id { get; } = Guid.NewGuid();

        public GoldGenerators(HostSession session) => session.Mission.MissionMessenger.Register(this);

        public bool Equals(IEntity other) => other?.Id == Id;

        public void OnGoldGeneratorAdded(IGoldGeneratorWithLocation goldGenerator, Point location, Point[] alternativeLocations) =>
            Added.Add((((GoldGenerator)goldGenerator).GetGoldLeft(), location));
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Host
{
    public partial class HostSession
    {
        /// <summary>
        /// The step the engine's frame would be: tick runs MonoService.Tick in steps of this many
        /// seconds.
        /// </summary>
        public const float TickStepSeconds = 0.1f;

        public MissionEnvironmentVariables Mission { get; private set; }

        /// <summary>
        /// won or lost once the mission's messenger said so, running while it goes on.
        /// </summary>
        public string MissionState { get; private set; }

        partial void RegisterMissionCommands()
        {
            _commands["mission"] = args =>
            {
                switch (args[1])
                {
                    case "start":
                        StartMission();
                        break;
                    case "end":
                        MissionScope.End();
                        _output.WriteLine($"mission ended ({MissionState})");
                        break;
                    default:
                        throw new FormatException();
                }
            };
            _commands["tick"] = args => Tick(float.Parse(args[1], CultureInfo.InvariantCulture));
            _commands["lose"] = _ =>
            {
                Mission.MissionService.ForceLose();
                PrintMission();
            };
        }

        /// <summary>
        /// Starts a campaign if none runs, activates the first mission node of the active act
        /// that can be activated, answering the questions the campaign asks before it, and starts
        /// the mission scope on it.
        /// </summary>
        public void StartMission()
        {
            CampaignScope.Start();
            var campaignService = CampaignScope.CampaignService;
            if (campaignService.Campaign == null)
            {
                var subFraction = GameDataManager.Fractions["medieval"].SubFractions[0].Code;
                campaignService.StartCampaign("campaign_main", "medieval", subFraction, new List<string>());
            }

            var campaign = campaignService.Campaign;
            if (campaign.ActiveNode?.Type != ActNodeType.Mission)
            {
                var node = campaign.ActiveAct.Nodes.SelectMany(x => x)
                    .FirstOrDefault(x => x.Type == ActNodeType.Mission && campaign.CanActivateNode(x));
                if (node == null)
                {
                    _output.WriteLine("mission: no mission node can be activated");
                    return;
                }

                while (!campaignService.TryActivateNode(node.Id))
                {
                    var question = campaign.CurrentQuestion;
                    if (question == null || question.IsPassed)
                    {
                        _output.WriteLine($"mission: node {node.NodeCode} was not activated");
                        return;
                    }

                    _output.WriteLine($"question {question.Code}: answer 0");
                    question.FinishQuestion(0);
                    campaignService.QuestionPassed(question.Code);
                }
            }

            MissionScope.Start(out var mission);
            Mission = mission;
            MissionState = "running";
            var endObserver = new MissionEndObserver(this);
            mission.MissionMessenger.Register<WinEventArgs>(MissionEvent.Win, endObserver);
            mission.MissionMessenger.Register<LoseEventArgs>(MissionEvent.Lose, endObserver);
            var data = mission.MissionDataManager;
            _output.WriteLine($"mission {data.Mission.Code} started on node {campaign.ActiveNode.Id}");
            PrintMission();
        }

        /// <summary>
        /// Runs the mission's time in fixed steps as the engine's frames would, and stops early
        /// once the mission is over.
        /// </summary>
        public void Tick(float seconds)
        {
            for (var time = 0f; time < seconds && MissionState == "running"; time += TickStepSeconds)
            {
                Mission.MonoService.Tick(1f, TickStepSeconds);
            }

            PrintMission();
        }

        private void PrintMission()
        {
            var mission = Mission;
            var data = mission.MissionDataManager;
            _output.WriteLine($"gold {mission.GoldService.CurrentGold}/{mission.GoldService.CurrentMaxGold}, " +
                              $"night {mission.DayNightService.IsNight}, " +
                              $"waves spawned {mission.WaveService.SpawnedWaves.Count}, to spawn {mission.WaveService.WavesToSpawn.Count}, " +
                              $"orx {mission.OrxService.ToString()}, hand {data.HandCards.Count}");
            _output.WriteLine($"DBG tiles {data.Tiles.Count} parts {data.CastleParts.Count} buildings {data.Buildings.Count} bcastles {data.BuildingCastles.Count} cards {data.MissionCards.Count} deck {data.DeckCards?.Count} world {mission.WorldService.World}");
            _output.WriteLine($"castles {string.Join(", ", mission.CastleService.Castles.Values.Select(x => x.ToString()))}; mission {MissionState}");
        }
    
        /// <summary>
        /// Listens, as the mission screen does, for the messenger's win and lose events.
        /// </summary>
        private sealed class MissionEndObserver : BaseEntity,
            IMissionEventConsumer<WinEventArgs>, IMissionEventConsumer<LoseEventArgs>
        {
            private readonly HostSession _session;

            public MissionEndObserver(HostSession session) => _session = session;

            public void Consume(WinEventArgs eventArgs) => _session.MissionState = "won";

            public void Consume(LoseEventArgs eventArgs) => _session.MissionState = "lost";
        }
    }
}

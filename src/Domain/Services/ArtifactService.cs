/*
 * Builds the mission's artifact settings from the campaign and keeps them current when an artifact
 * is added during the mission. The constructor gathers the campaign's artifact codes and the
 * artifact code of each ascension into one set, then applies each code through AddArtifactInner.
 * AddArtifactInner switches on the artifact code to turn on a flag or store a settings object in
 * MissionArtifactSettings. It then merges the artifact's perk, buff, plugin and spell codes into
 * that same shared object. AddCommanderArtifactToMission takes the same path for a single code and
 * also publishes an event on the mission messenger.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class ArtifactService
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        
        /// <summary>
        /// A single settings object that the constructor and later AddCommanderArtifactToMission
        /// calls both fill in place, so anyone holding it sees later additions.
        /// </summary>
        public ArtifactSettings MissionArtifactSettings { get; }

        public ArtifactService(CampaignService campaignService, IGameDataManager gameDataManager, MissionMessenger missionMessenger )
        {
            _gameDataManager = gameDataManager;
            _missionMessenger = missionMessenger;
            MissionArtifactSettings = new ArtifactSettings();
            // The HashSet drops repeated codes. For example, campaign artifacts [A, B] plus an
            // ascension that grants B give {A, B}, so B's settings object is built once.
            HashSet<string> missionArtifactCodes = new HashSet<string>(campaignService.Campaign.Artifacts);

            // When Ascensions is null, only the campaign's own artifact list is applied.
            if (campaignService.Campaign.Ascensions != null)
            {
                foreach (string ascensionCode in campaignService.Campaign.Ascensions)
                {
                    AscensionModel ascensionModel = gameDataManager.Ascensions.GetItem(ascensionCode);

                    // An ascension whose ArtifactCode is null or empty adds no artifact.
                    if (!string.IsNullOrEmpty(ascensionModel.ArtifactCode))
                    {
                        missionArtifactCodes.Add(ascensionModel.ArtifactCode);
                    }
                }
            }

            // Startup artifacts go through AddArtifact, which publishes no
            // ArtifactAddedToMissionEventArgs; only AddCommanderArtifactToMission raises that
            // event.
            foreach (string artifactCode in missionArtifactCodes)
            {
               AddArtifact(artifactCode);
            }
        }

        /// <summary>
        /// Adds one artifact after construction. A code already in MissionArtifactCodes returns
        /// early, so repeated calls neither rebuild its settings nor raise the event a second time.
        /// </summary>
        public void AddCommanderArtifactToMission(string artifactCode)
        {
            if (MissionArtifactSettings.MissionArtifactCodes.Contains(artifactCode))
            {
                return;
            }

            ArtifactModel artifactModel = _gameDataManager.Artifacts.GetItem(artifactCode);
            AddArtifactInner(artifactModel);
            // The event is raised after the settings are updated, so a consumer such as
            // BuffService, which registers for this event, sees the new state.
            _missionMessenger.Invoke(new ArtifactAddedToMissionEventArgs(artifactModel));
        }

        private void AddArtifact(string artifactCode)
        {
            ArtifactModel artifactModel = _gameDataManager.Artifacts.GetItem(artifactCode);
            AddArtifactInner(artifactModel);
        }

        /// <summary>
        /// Applies one artifact to MissionArtifactSettings in a fixed order: the code-specific
        /// switch first, then the shared code collections, and last the artifact's own code.
        /// </summary>
        private void AddArtifactInner(ArtifactModel artifactModel)
        {
            // A code not listed here matches no case and raises no error. Such an artifact still
            // adds its perks, buffs, plugin code and spell code below.
            switch (artifactModel.Code)
            {
                case "ArtifactFatigue":
                    MissionArtifactSettings.FatigueIsActive = true;
                    break;
                
                case "ArtifactOrxDefenceForDeckReshuffle":
                    MissionArtifactSettings.IncreaseOrxDefenceForDeckReshuffle = new IncreaseOrxDefenceForDeckReshuffle(artifactModel);
                    break;
                
                    case "ArtifactDeathKnightRedirectDamage":
                    MissionArtifactSettings.DeathKnightRedirectDamage = new DeathKnightRedirectDamage(artifactModel);
                    break;
                
                    case "ArtifactBerserkerAscension":
                    MissionArtifactSettings.BerserkerAscension = new BerserkerAscension(artifactModel);
                    break;
                
                    case "ArtifactGoldStandardCoin":
                    MissionArtifactSettings.GoldStandardCoin = new GoldStandardCoin(artifactModel);
                    break;
                
                    case "ArtifactToyCastle":
                    MissionArtifactSettings.ToyCastleIsActive = true;
                    break;
                
                    case "artifact_wooden_toys":
                    MissionArtifactSettings.WoodenToysArtifactIsActive = true;
                    break;
                
                // The magic and tile mancer artifacts share the MancerArtifact type but are stored
                // in separate slots.
                case "ArtifactMagicMancer":
                    MissionArtifactSettings.MagicMancer = new MancerArtifact(artifactModel);
                    break;
                
                case "ArtifactTileMancer":
                    MissionArtifactSettings.TileMancer = new MancerArtifact(artifactModel);
                    break;
                
                case "ArtifactTempestInAJar":
                    MissionArtifactSettings.TempestInAJarIsActive = true;
                    break;
                
                case "ArtifactIncreaseWaveIndex":
                    MissionArtifactSettings.IncreaseWaveIndex = new IncreaseWaveIndex(artifactModel);
                    break;
                
                case "ArtifactNewYearTrees":
                    MissionArtifactSettings.NewYearTrees = new NewYearTrees(artifactModel);
                    break;
                
                case "artifact_silver_abacus":
                    MissionArtifactSettings.SilverAbacus = new SilverAbacus(artifactModel);
                    break;
            }
            
            // UnionWith merges the codes without repeats, and a null list is skipped.
            if (artifactModel.MissionPerks != null)
            {
                MissionArtifactSettings.MissionArtifactPerkCodes.UnionWith(artifactModel.MissionPerks);
            }
            
            if (artifactModel.MissionPerkBuffs != null)
            {
                MissionArtifactSettings.MissionArtifactPerkBuffCodes.UnionWith(artifactModel.MissionPerkBuffs);
            }

            // The PluginCode and SpellCode entries are optional. An artifact with no Settings, or
            // without the key, adds nothing to that list.
            if (artifactModel.Settings != null &&
                artifactModel.Settings.TryGetValue("PluginCode", out var value))
            {
                MissionArtifactSettings.MissionArtifactPluginCodes.Add(value);
            }
            if (artifactModel.Settings != null &&
                artifactModel.Settings.TryGetValue("SpellCode", out string spellCode))
            {
                MissionArtifactSettings.MissionArtifactSpellCodes.Add(spellCode);
            }

            // Recording the code last is what makes the early return in
            // AddCommanderArtifactToMission apply to this artifact.
            MissionArtifactSettings.MissionArtifactCodes.Add(artifactModel.Code);
        }
    }
}

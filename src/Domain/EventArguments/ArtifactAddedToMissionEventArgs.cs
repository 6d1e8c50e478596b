/*
 * Mission event raised when an artifact joins a mission. It copies the artifact's code, mission
 * perks and perk buffs from the model, and reads an optional plugin code from the model's
 * settings.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.GameData;

namespace Orx.Core.Domain.EventArguments
{
    public class ArtifactAddedToMissionEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.ArtifactAddedToMission;
        public string ArtifactCode { get; }
        public string WorldPluginCode { get; }
        public string[] PerkCodes { get; }
        public string[] BuffCodes { get; }

        public ArtifactAddedToMissionEventArgs(ArtifactModel artifactModel)
        {
            ArtifactCode = artifactModel.Code;
            // These assignments share the model's arrays rather than copying them, so changes to
            // either are seen by both.
            PerkCodes = artifactModel.MissionPerks;
            BuffCodes = artifactModel.MissionPerkBuffs;
            // WorldPluginCode stays null when the model has no settings or no "PluginCode" entry.
            if (artifactModel.Settings != null
                && artifactModel.Settings.TryGetValue("PluginCode", out var pluginCode))
            {
                WorldPluginCode = pluginCode;
            }
        }
    }
}

/*
 * Collects the mission's world plugins. The constructor creates one plugin for each artifact
 * plugin code in the mission data, then subscribes to ArtifactAddedToMission so each later
 * artifact appends its own plugin. MissionWorldPlugins exposes the list in creation order, and
 * this class never removes entries.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins;

namespace Orx.Core.Domain.Services
{
    public class MissionWorldPluginsService : BaseEntity, IMissionEventConsumer<ArtifactAddedToMissionEventArgs>
    {
        readonly PluginFactory _pluginFactory;
        public List<IPlugin> MissionWorldPlugins { get; } = new();
        public MissionWorldPluginsService(IMissionDataManager missionDataManager, PluginFactory pluginFactory,
            MissionMessenger missionMessenger)
        {
            _pluginFactory = pluginFactory;
            var pluginCodes = missionDataManager.MissionArtifactSettings.MissionArtifactPluginCodes;
            if (pluginCodes.Count > 0)
            {
                foreach (var pluginCode in pluginCodes)
                {
                    AddMissionWorldPlugin(pluginCode);
                }
            }

            missionMessenger.Register(GameData.Enums.MissionEvent.ArtifactAddedToMission, this);
        }

        public void Consume(ArtifactAddedToMissionEventArgs eventArgs)
        {
            // Artifacts without a world plugin code add nothing.
            if (!string.IsNullOrEmpty(eventArgs.WorldPluginCode))
                AddMissionWorldPlugin(eventArgs.WorldPluginCode);
        }

        void AddMissionWorldPlugin(string pluginCode)
        {
            // Repeated codes are not deduplicated; each call adds a new plugin from the factory.
            MissionWorldPlugins.Add(_pluginFactory.CreateWorldPlugin(pluginCode));
        }
    }
}

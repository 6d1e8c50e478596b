/*
 * Registers its building with the training camp observer under a value from the settings, and
 * removes it from the observer on disposal.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class TrainingCampPlugin : BaseEntity, IPlugin
    {
        private readonly TrainingCampObserver _trainingCampObserver;
        private readonly IBuilding _entity;

        public TrainingCampPlugin(
           GameData.Models.PluginModel pluginModel,
           IBuilding entity,
           TrainingCampObserver trainingCampObserver)
        {
            // Parsed as an integer and widened to float, so "25" gives 25f and non-integer text
            // throws FormatException.
            float multiplier = int.Parse(pluginModel.Settings["AdditionalPercentage"]);

            _trainingCampObserver = trainingCampObserver;
            _entity = entity;
            _trainingCampObserver.Register(_entity, multiplier);
        }

        protected override void Disposed()
        {
            base.Disposed();
            _trainingCampObserver.Remove(_entity);
        }
    }
}

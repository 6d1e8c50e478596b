/*
 * A perk dictate that also listens for the mission DayStarted event and asks its camp to be
 * destroyed each time a day starts. The subscription is made in the constructor and dropped in
 * Disposed, which the camp runs when it replaces or clears the dictate, or when the camp itself is
 * disposed.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Dictates
{
    public class CurseDictate : BasePerkDictate, IConsumer<DayStartedEventArgs, MissionEvent>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly string _currentDictateBuffGroupCode;
        private readonly IWarriorCamp _camp;

        public CurseDictate(DictateModel dictateModel, IWarriorCamp camp, IGameDataManager gameDataManager, 
            IMissionDataManager missionDataManager, IPerkService perkService, MissionMessenger missionMessenger)
            : base (dictateModel, camp, missionDataManager, perkService)
        {
            _camp = camp;

            _missionMessenger = missionMessenger;
            // Registers only after the camp reference is stored, because Consume calls into the
            // camp.
            _missionMessenger.Register<DayStartedEventArgs>(MissionEvent.DayStarted, this);
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.DayStarted, this);
        }

        public void Consume(DayStartedEventArgs eventArgs)
        {
            _camp.RequestDestroy();
        }

        /// <summary>
        /// Newly added units need nothing, because the curse acts on the whole camp.
        /// </summary>
        public override void CampUnitAdded(IUnit campUnit)
        {
            
        }
    }
}

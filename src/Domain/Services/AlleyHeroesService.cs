/*
 * Keeps a running initiative total and shows it as a dynamic mission status. When a camp's units
 * are all destroyed, it passes the whole total to the redraw service as initiative. The
 * constructor subscribes to the CampAllUnitsDestroyed mission event and Disposed unsubscribes. Add
 * raises the total and refreshes the status; Remove lowers it and clears the status once it drops
 * below 1.
 */
namespace Orx.Core.Domain.Services
{
    using System.Collections.Generic;
    using Messengers;
    using Orx.Core.Domain.EventArguments;
    using Orx.Core.GameData.Enums;

    public class AlleyHeroesService : BaseEntity, IAlleyHeroesService, IConsumer<CampAllUnitsDestroyedEventArgs, MissionEvent>, IDisposableConsumer
    {
        private const string AlleyHeroesStatusCode = "status_plugin_alley_heroes";

        private readonly StatusObserver _statusObserver;
        /// <summary>
        /// Remove keeps this from going below 0, but Add does not clamp it, so a negative argument
        /// to Add can make it negative.
        /// </summary>
        private int _initiativeAmount;
        private readonly MissionMessenger _missionMessenger;
        private readonly RedrawService _redrawService;

        public AlleyHeroesService(StatusObserver statusObserver, MissionMessenger missionMessenger, RedrawService redrawService)
        {
            this._statusObserver = statusObserver;
            this._missionMessenger = missionMessenger;
            this._redrawService = redrawService;
            // Consume only runs while this registration is live, so Disposed must remove the same
            // event and consumer.
            this._missionMessenger.Register<CampAllUnitsDestroyedEventArgs>(MissionEvent.CampAllUnitsDestroyed, this);
        }

        public void Add(int initiativeAmount)
        {
            this._initiativeAmount += initiativeAmount;
            this._statusObserver.UpdateDynamicStatus(AlleyHeroesStatusCode, this._initiativeAmount);
        }

        public void Remove(int initiativeAmount)
        {
            this._initiativeAmount -= initiativeAmount;

            // For example, a total of 3 with Remove(5) gives -2, which is reset to 0 and the
            // status is removed; a total of 5 with Remove(2) leaves 3 and the status is untouched.
            if (this._initiativeAmount < 1)
            {
                this._initiativeAmount = 0;
                this._statusObserver?.RemoveMissionStatus(AlleyHeroesStatusCode);
            }
        }

        public void Consume(CampAllUnitsDestroyedEventArgs eventArgs)
        {
            // The total is not reset here, so every camp that loses all its units adds the full
            // current amount again.
            this._redrawService.AddInitiative(this._initiativeAmount);
        }

        protected override void Disposed()
        {
            base.Disposed();

            this._missionMessenger.Remove(MissionEvent.CampAllUnitsDestroyed, this);
        }
    }
}

/*
 * Hands out one MissionPerkHolidayObserver per perk code, creating it on first request and reusing
 * it afterwards, so all providers of a perk feed the same observer.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Observers
{
    public class MissionPerkHolidaySuperObserver : IMissionPerkHolidaySuperObserver
    {
        private readonly IPerkService _perkService;
        private readonly MissionMessenger _missionMessenger;
        private readonly Dictionary<string, IMissionPerkHolidayObserver> _observers = new Dictionary<string, IMissionPerkHolidayObserver>();

        public MissionPerkHolidaySuperObserver(IPerkService perkService,
            MissionMessenger missionMessenger)
        {
            _perkService = perkService;
            _missionMessenger = missionMessenger;
        }

        /// <summary>
        /// Observers are keyed by PerkCode alone: a later template with the same code gets the
        /// observer built from the first template.
        /// </summary>
        public IMissionPerkHolidayObserver GetObserver(PerkTemplateModel perkTemplateModel)
        {
            string perkCode = perkTemplateModel.PerkCode;
            if (!_observers.TryGetValue(perkCode, out IMissionPerkHolidayObserver observer))
            {
                // New observers share this object's perk service and messenger.
                observer = new MissionPerkHolidayObserver(perkTemplateModel, _perkService, _missionMessenger);
                _observers.Add(perkCode, observer);
            }

            return observer;
        }
    }
}

/*
 * Counts mission events for one camp's squad and gives that camp a perk each time the count
 * reaches a set target. The constructor subscribes to the messenger event that matches the
 * condition type. The handlers filter events by squad id, and AddActionProgress grants the perk
 * and restarts the count. Dispose unsubscribes from the same event, chosen again from the buff
 * data.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buffs
{
    public class CommanderBuff : IBuff
    {
        private readonly IWarriorCamp _camp;
        private readonly Perk _perk;
        private readonly CommanderBuffData _buffData;
        private readonly MissionMessenger _missionMessenger;
        /// <summary>
        /// Target copied from the data at construction, so later changes to the data's counter do
        /// not affect it.
        /// </summary>
        private readonly int _actionRequestCount;

        private int _currentActionProgressCount;

        public event EventHandler<EventArgs> OnEnded;
        public string BuffGroupCode => "Commander";
        public int? SinglePriority => throw new NotSupportedException();
        public string StatusItemCode => null;
        public string EffectPrefabName => null;

        public CommanderBuff(CommanderBuffData buffData, MissionMessenger missionMessenger, IPerkService perkService)
        {
            _camp = buffData.Camp;
            _perk = perkService.GetPerk(buffData.BuffModel.PerkCode);
            _buffData = buffData;
            _actionRequestCount = buffData.BuffActionConditionCounter;
            _missionMessenger = missionMessenger;

            // Only KillOrx and LossesSquadWarrior hook an event; any other condition type leaves
            // the buff inert.
            switch (buffData.BuffActionConditionType)
            {
                case BuffActionConditionType.KillOrx:
                    _missionMessenger.OnOrxKilled += UpdateOrxKillCondition;
                    break;
                case BuffActionConditionType.LossesSquadWarrior:
                    _missionMessenger.OnWarriorKilled += UpdateWarriorLosesCondition;
                    break;
                default:
                    break;
            }
            
        }

        private void UpdateOrxKillCondition(object sender, UnitKilledEventArgs e)
        {
            // Counts kills made by a unit of this camp's squad; killers without a squad are
            // skipped.
            if(e.Murderer?.Squad != null && e.Murderer.Squad.Id == _camp.Squad.Id)
            {
                AddActionProgress();
            }
        }

        private void UpdateWarriorLosesCondition(object sender, UnitKilledEventArgs e)
        {
            // Counts deaths of units that belonged to this camp's squad.
            if (e.Victim.Squad != null && e.Victim.Squad.Id == _camp.Squad.Id)
            {
                AddActionProgress();
            }
        }

        private void GiveCommanderPerkToCamp()
        {
            _camp.AddPerk(_perk);
            // Resetting makes the grant repeat: with a counter of 3, the perk is added on the 3rd,
            // 6th and 9th qualifying event.
            _currentActionProgressCount = 0;
        }

        private void AddActionProgress()
        {
            _currentActionProgressCount++;

            // An exact equality check works because the count restarts at 0 after each grant.
            if(_actionRequestCount == _currentActionProgressCount)
            {
                GiveCommanderPerkToCamp();
            }
        }

        public void Combine(IBuffData buff)
        {
        }

        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            // Must mirror the constructor's switch, so that the handler added there is the one
            // removed.
            switch (_buffData.BuffActionConditionType)
            {
                case BuffActionConditionType.KillOrx:
                    _missionMessenger.OnOrxKilled -= UpdateOrxKillCondition;
                    break;
                case BuffActionConditionType.LossesSquadWarrior:
                    _missionMessenger.OnWarriorKilled -= UpdateWarriorLosesCondition;
                    break;
                default:
                    break;
            }
        }

        public void OnDawnStarted()
        {
        }

        public void OnDuskStarted()
        {
        }

        public void OnTick(float deltaTime)
        {
        }
    }
}

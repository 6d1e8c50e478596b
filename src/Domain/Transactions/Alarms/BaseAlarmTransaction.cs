/*
 * Shared alarm routine for transactions that rouse boreal units. Alive units are forced to rescan
 * their targets in order of distance from a given position. After each scan, the subclass decides
 * through NeedToStopAlarm whether to end the ordered pass. Druids can be left out of that pass and
 * scanned in a second pass, and units already bound to a given contract are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Transactions.Alarms
{
    public abstract class BaseAlarmTransaction : BaseTransaction
    {
        /// <summary>
        /// Called after each forced scan in the ordered pass; returning true ends that pass, but
        /// the postponed druid pass still runs.
        /// </summary>
        protected abstract bool NeedToStopAlarm(IBorealUnit borealUnit);

        protected void Alarm(Dictionary<Point, IBorealUnit> borealUnits, bool postponeAlarmForDruids, Vector2 position, IContract contract = null)
        {
            var alarmableUnits = borealUnits.Values
                .Where(x => x.AliveState == AliveState.Alive);

            if (postponeAlarmForDruids)
            {
                alarmableUnits = alarmableUnits.Where(x => x.Data.UnitType != UnitType.BorealDruid);
            }
            
            if (contract != null)
            {
                // This drops only units whose contract is this same contract; units with no
                // contract or a different one stay in.
                alarmableUnits = alarmableUnits.Where(x => x.Contract == null || x.Contract != contract);
            }

            // Nearest units are scanned first, so a unit 2 units away is checked before one 5
            // away, and any stop limit is filled by the closest units.
            alarmableUnits = alarmableUnits.OrderBy(x => Vector2.Distance(position, x.Position));
            
            foreach (var borealUnit in alarmableUnits)
            {
                borealUnit.ForceTargetScan();

                var needToBreak = NeedToStopAlarm(borealUnit);
                if (needToBreak)
                {
                    break;
                }
            }

            // Alive druids are scanned after the main pass, whether or not
            // it stopped early.
            if (postponeAlarmForDruids)
            {
                var postponedUnits = borealUnits.Values
                    .Where(x => x.AliveState == AliveState.Alive && x.Data.UnitType == UnitType.BorealDruid);
                
                foreach (var borealUnit in postponedUnits)
                {
                    borealUnit.ForceTargetScan();
                }
            }
        }
    }
}

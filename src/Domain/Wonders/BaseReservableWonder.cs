/*
 * Base for wonders that a single boreal unit reserves and that pay the whole bounty to that unit.
 * Reserve replaces any earlier reserver. Finishing pays the reserver, if there is one, and then
 * clears the reservation.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Wonders
{
    public abstract class BaseReservableWonder : BaseWonder, IReservableWonder
    {
        private IBorealUnit _reserver;

        public override HashSet<IBorealUnit> Participants
        {
            get
            {
                if (_reserver != null)
                {
                    // A new one-item set is built on every read, so changing the returned set does
                    // not affect the reservation. With no reserver, the result is null rather than
                    // an empty set.
                    return new HashSet<IBorealUnit>{_reserver};
                }

                return null;
            }
        }

        protected IBorealUnit Reserver => _reserver;

        /// <summary>
        /// The participant limit is fixed at one, matching the single reserver.
        /// </summary>
        protected BaseReservableWonder(IWonderModel wonderModel, Point location, MissionMessenger missionMessenger) : base(wonderModel, location, missionMessenger, 1)
        {
        }

        public void Reserve(IBorealUnit borealUnit)
        {
            _reserver = borealUnit;
        }

        public void CancelReserve()
        {
            _reserver = null;
        }

        public bool IsReserved(out Guid reservedByEntityId)
        {
            if (_reserver != null)
            {
                reservedByEntityId = _reserver.Id;
                return true;
            }

            // Guid.Empty is returned together with false when no unit holds the reservation.
            reservedByEntityId = Guid.Empty;
            return false;
        }

        protected override void DistributeBounty()
        {
            _reserver?.CollectBounty(Bounty);
            CancelReserve();
        }
    }
}

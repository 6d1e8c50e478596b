/*
 * A wonder that a boreal unit can reserve or release. IsReserved also hands back the id of the
 * entity holding the reservation.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Wonders
{
    public interface IReservableWonder : IWonder
    {
        void Reserve(IBorealUnit borealUnit);

        void CancelReserve();

        bool IsReserved(out Guid reservedByEntityId);
    }
}

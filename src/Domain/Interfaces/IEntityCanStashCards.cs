/*
 * Describes a located entity that holds stashed card ids in a set, with a call and an event
 * marking their return.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityCanStashCards : IEntityWithLocation
    {
        HashSet<Guid> StashedCards { get; }
        void StashedCardsReturned();
        event EventHandler<EventArgs> OnStashedCardsReturned;
    }
}

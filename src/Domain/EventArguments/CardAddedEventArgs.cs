/*
 * Describes a mission card added by its id, with an optional location; ToDeck is true unless the
 * constructor is given false.
 */
using System;
using Orx.Core.Common;

namespace Orx.Core.Domain.EventArguments
{
    public class CardAddedEventArgs
    {
        public Guid MissionCardId { get; }

        public Point? Location { get; }

        public bool ToDeck { get; }

        public CardAddedEventArgs(Guid missionCardId, Point? location, bool toDeck = true)
        {
            MissionCardId = missionCardId;
            Location = location;
            ToDeck = toDeck;
        }
    }
}

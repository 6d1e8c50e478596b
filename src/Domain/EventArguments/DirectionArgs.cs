/*
 * EventArgs subclass holding a single Direction value fixed at construction.
 */
using Orx.Core.GameData.Enums;
using System;

namespace Orx.Core.Domain.EventArguments
{
    public class DirectionArgs : EventArgs
    {
        public Direction Direction { get; }

        public DirectionArgs(Direction direction) {
            Direction = direction;
        }
    }
}

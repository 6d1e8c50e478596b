/*
 * Tick arguments fixed to TargetingTick, forwarding game speed and delta time unchanged to the
 * base.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class TargetingTickEventArgs : BaseTickEventArgs
    {
        public TargetingTickEventArgs(float gameSpeed, float deltaTime) : base(MissionEvent.TargetingTick, gameSpeed, deltaTime) {

        }
    }
}

/*
 * General tick arguments fixed to the Tick code, with speed and delta stored by the base.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class TickEventArgs : BaseTickEventArgs
    {
        public TickEventArgs(float gameSpeed, float deltaTime) : base(MissionEvent.Tick, gameSpeed, deltaTime) {

        }
    }
}

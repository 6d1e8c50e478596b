/*
 * Tick arguments fixed to the HealTick code; speed and delta time pass straight to the base.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class HealTickEventArgs : BaseTickEventArgs
    {
        public HealTickEventArgs(float gameSpeed, float deltaTime) : base(MissionEvent.HealTick, gameSpeed, deltaTime) {

        }
    }
}

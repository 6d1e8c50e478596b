/*
 * Tick arguments fixed to RevealTick, passing game speed and delta time straight to the base.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class RevealTickEventArgs : BaseTickEventArgs
    {
        public RevealTickEventArgs(float gameSpeed, float deltaTime) : base(MissionEvent.RevealTick, gameSpeed, deltaTime) {

        }
    }
}

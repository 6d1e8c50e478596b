/*
 * Tick arguments fixed to ResurrectTick; speed and delta time are forwarded unchanged to
 * BaseTickEventArgs.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class ResurrectTickEventArgs : BaseTickEventArgs
    {
        public ResurrectTickEventArgs(float gameSpeed, float deltaTime) : base(MissionEvent.ResurrectTick, gameSpeed, deltaTime) {

        }
    }
}

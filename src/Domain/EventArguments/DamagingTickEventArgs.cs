/*
 * Carries game speed and delta time under the DamagingTick code. It implements IMissionEventArgs
 * directly, so it is not a BaseTickEventArgs even though it has the same properties.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class DamagingTickEventArgs : IMissionEventArgs {
        public MissionEvent EventCode => MissionEvent.DamagingTick;

        public float GameSpeed { get; }
        public float DeltaTime { get; }

        public DamagingTickEventArgs(float gameSpeed, float deltaTime) {
            GameSpeed = gameSpeed;
            DeltaTime = deltaTime;
        }
    }
}

/*
 * Shared base for tick arguments. Each subclass fixes its own MissionEvent code and forwards the
 * game speed and the frame delta time. All three values are stored read-only at construction, as
 * given.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public abstract class BaseTickEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode { get; }
        public float GameSpeed { get; }
        public float DeltaTime { get; }

        protected BaseTickEventArgs(MissionEvent missionEvent, float gameSpeed, float deltaTime) {
            EventCode = missionEvent;
            GameSpeed = gameSpeed;
            DeltaTime = deltaTime;
        }
    }
}

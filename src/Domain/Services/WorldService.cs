/*
 * Holds the mission world, hands it to the mission data manager on construction so other services
 * share that instance, and forwards each tick to it.
 */
using Orx.Core.Domain.Environments;

namespace Orx.Core.Domain.Services
{
    public class WorldService : IWorldService
    {
        public MissionWorld World { get; }

        public WorldService(IMissionDataManager missionDataManager, MissionWorld missionWorld)
        {
            World = missionWorld;
            missionDataManager.World = World;
        }
        
        public void OnTick(float gameSpeed, float deltaTime)
        {
            World.OnTick(gameSpeed, deltaTime);
        }
    }
}

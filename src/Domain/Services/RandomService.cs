/*
 * Creates System.Random instances seeded with the mission seed plus an optional offset, so one
 * seed and offset repeat the same sequence.
 */
using System;
using Orx.Core.Domain.Environments;

namespace Orx.Core.Domain.Services
{
    public class RandomService
    {
        private readonly int _currentMissionSeed;

        public RandomService(IMissionDataManager missionDataManager)
        {
           _currentMissionSeed = missionDataManager.Mission.Seed;
        }

        public Random GetStageRandomWithSeed(int? diff = null)
        {
            // Example: seed 100 with diff 3 gives 103.
            var seed = _currentMissionSeed + (diff ?? 0);
            return new Random(seed);
        }
    }
}

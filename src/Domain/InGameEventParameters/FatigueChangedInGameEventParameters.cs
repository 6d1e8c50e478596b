/*
 * Event payload carrying how much fatigue changed, as the single integer given at construction.
 */
namespace Orx.Core.Domain.InGameEventParameters
{
    public class FatigueChangedInGameEventParameters : IInGameEventParameters
    {
        public int FatigueDifference { get; }

        public FatigueChangedInGameEventParameters(int fatigueDifference)
        {
            FatigueDifference = fatigueDifference;
        }
    }
}

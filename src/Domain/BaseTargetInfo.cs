/*
 * Holds a settable distance to a target and checks it against a range inclusively. For example, a
 * distance of 3 counts as within a range of 3.
 */
namespace Orx.Core.Domain
{
    public abstract class BaseTargetInfo
    {
        public float Distance { get; private set; }

        protected BaseTargetInfo(float distance)
        {
            Distance = distance;
        }

        public void SetDistance(float distance)
        {
            Distance = distance;
        }

        public bool IsInRange(float range)
        {
            return Distance <= range;
        }
    }
}

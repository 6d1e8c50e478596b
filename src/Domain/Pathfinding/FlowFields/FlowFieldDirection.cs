/*
 * Immutable grid direction plus its classification. The map-space vector is derived from it on
 * first access and then cached.
 */
using Orx.Core.Domain.Helpers;
using UnityEngine;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public class FlowFieldDirection
    {
        public Vector2 Direction { get; }
        public FlowFieldPosition FlowFieldPosition { get; }

        private bool _mapDirectionCalculated;
        private Vector3 _mapDirection;

        public Vector3 MapDirection
        {
            get
            {
                // The MapHelper conversion runs at most once per instance. Since instances are
                // shared through BaseFlowField's cache, the conversion is paid once per cell per
                // field.
                if (!_mapDirectionCalculated)
                {
                    _mapDirection = MapHelper.ConvertToMapDirection(Direction);
                    _mapDirectionCalculated = true;
                }

                return _mapDirection;
            }
        }

        public FlowFieldDirection(Vector2 direction, FlowFieldPosition flowFieldPosition)
        {
            Direction = direction;
            FlowFieldPosition = flowFieldPosition;
        }
    }
}

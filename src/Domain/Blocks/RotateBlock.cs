/*
 * Turns an entity about the vertical axis, keeping its heading in Angle degrees and moving it each
 * update by at most rotate speed times game speed. It aims at the current target's aim position
 * while that target is in attack range. Otherwise it aims at a point one move direction ahead of
 * the entity, and with neither available the angle stays unchanged.
 */
namespace Orx.Core.Domain.Blocks
{
    using System;
    using Orx.Core.Domain.Helpers;
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.GameData.Enums;
    using UnityEngine;

    /// <summary>
    /// Implement simple rotation by y axis.
    ///  If you need more complex rotation logic - you can write own block.
    ///  If you need only this logic - you can replace Unity MonoBehaviour to BaseRotatingTowardsTarget
    /// </summary>
    public class RotateBlock : IRotateBlock
    {
        public float Angle { get; private set; }

        public Vector3? RotationTarget
        {
            get
            {
                if (_entity.Target != null && _entity.HasTargetInAttackRange())
                {
                    return MapHelper.ConvertV2ToV3(_entity.Target.AimPosition);
                }
            
                if (_entity.TryGetMoveMapDirection(out var dir))
                {
                    return MapHelper.ConvertV2ToV3(_entity.Position) + dir;
                }
            
                return null;
            }
        }

        private readonly IEntityToRotate _entity;
        /// <summary>
        /// Taken from the RotateSpeed attribute and replaceable through UpdateSpeed; a value of
        /// zero or less turns rotation off in OnUpdate.
        /// </summary>
        private float _rotateSpeed;

        public RotateBlock(IEntityToRotate entity)
        {
            _entity = entity;
            _rotateSpeed = entity.GetAttributeValue<float>(AttributeEnum.RotateSpeed);
        }

        public void OnUpdate(float gameSpeed)
        {
            if (_rotateSpeed <= 0) return;
            
            var unitPosition = MapHelper.ConvertV2ToV3(_entity.Position);

            UpdateRotation(_rotateSpeed * gameSpeed, unitPosition);
        }

        public void UpdateSpeed(float speed)
        {
            _rotateSpeed = speed;
        }
        
        private void UpdateRotation(float speed, Vector3 unitPosition)
        {
            if (!RotationTarget.HasValue)
            {
                return;
            }
            var vectorToTarget = RotationTarget.Value - unitPosition;
            // Atan2(x, z) measures the heading from the +z axis toward +x, so a target straight
            // along +z gives 0 degrees and one along +x gives 90.
            var targetAngle = GetPositiveAngle(Mathf.Atan2(vectorToTarget.x, vectorToTarget.z) * Mathf.Rad2Deg);
            var currentAngle = GetPositiveAngle(Angle);

            // For current 350 and target 10: lessPart is 340, f is 20 and s is 340. Because target
            // < current, left is 20 and right is 340, so the angle increases, 350 to 355 at speed
            // 5, taking the shorter way through 360.
            var lessPart = Math.Abs(targetAngle - currentAngle);
            var f = Math.Abs(360 - lessPart);
            var s = Math.Abs(360 - f);

            var left = targetAngle < currentAngle ? f : s;
            var right = targetAngle < currentAngle ? s : f;

            // The snap test compares the step with the raw difference lessPart; once the step
            // reaches or exceeds it, the heading lands exactly on the target.
            if (lessPart >= speed)
            {
                var rotateSpeed = left <= right ? speed : -speed;
                // A negative step is wrapped before being added, so the stored Angle can exceed
                // 360: 100 turning by -5 stores 455, which GetPositiveAngle reads back as 95.
                Angle = currentAngle + GetPositiveAngle(rotateSpeed);
            }
            else
            {
                Angle = targetAngle;
            }
        }

        /// <summary>
        /// Wraps by whole turns into the range 0 to 360, with both ends allowed; the loops handle
        /// any multiple of 360.
        /// </summary>
        private static float GetPositiveAngle(float angle)
        {
            while (angle < 0)
            {
                angle += 360.0f;
            }
            while (angle > 360)
            {
                angle -= 360f;
            }
            return angle;
        }
    }
}

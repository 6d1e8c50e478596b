/*
 * Pairs a target with its distance, which is kept by the base class, and its target type.
 */
using UnityEngine.Serialization;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain
{
    /// <summary>
    /// target
    /// </summary>
    public class TargetInfo : BaseTargetInfo
    {
        /// <summary>
        /// Target
        /// </summary>
        public ITarget Target { get; }
        public TargetType TargetType { get; }
        
        public TargetInfo(ITarget target, float distance, TargetType targetType) : base(distance)
        {
            Target = target;
            TargetType = targetType;
        }
    }
}

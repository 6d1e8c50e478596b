/*
 * Declares projectile data: a bullet code, arrow speed and accuracy.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IArrowInfo
    {
        string BulletCode { get; }
        float ArrowSpeed { get; }

        float ArrowAccuracy { get; }
    }
}

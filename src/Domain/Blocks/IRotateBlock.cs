/*
 * Declares a block exposing a rotation angle as a float.
 */
namespace Orx.Core.Domain.Blocks
{
    public interface IRotateBlock
    {
        float Angle { get; }
    }
}

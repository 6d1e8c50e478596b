/*
 * Declares a block driven by a per-frame update that takes game speed and elapsed time.
 */
namespace Orx.Core.Domain.Blocks
{
    public interface IMonoBlock
    {
        void OnUpdate(float gameSpeed, float deltaTime);
    }
}

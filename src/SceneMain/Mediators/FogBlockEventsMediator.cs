using Orx.Core.Domain.Blocks;

namespace SceneMain.Mediators
{
    /// <summary>
    /// Является посредником между событиями, вызываемыми из Unity, и методами предметной области.
    /// </summary>
    public class FogBlockEventsMediator
    {
        private readonly InvisibleBlock _invisibleBlock;

        public FogBlockEventsMediator(InvisibleBlock invisibleBlock)
        {
            _invisibleBlock = invisibleBlock;
        }
        
        public void OnIsFoggedChanged(bool isFogged)
        {
            _invisibleBlock.OnIsFoggedChanged(isFogged);
        }
    }
}

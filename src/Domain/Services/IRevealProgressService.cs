/*
 * Tracks by code which items need a reveal, and whether any still do.
 */
namespace Orx.Core.Domain.Services
{
    public interface IRevealProgressService
    {
        void Reveal(string itemCode);
        bool NeedsReveal(string modelCode);
        bool SomeItemsNeedsReveal();
    }
}

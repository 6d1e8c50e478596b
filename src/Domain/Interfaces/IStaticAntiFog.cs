/*
 * Describes a located anti-fog source that can be fogged and unfogged.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IStaticAntiFog : IAntiFog, IEntityWithLocation
    {
        bool IsFogged { get; }
        void Unfog();
    }
}

/*
 * An anti-fog contract that adds no members of its own.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IDynamicAntiFog : IAntiFog
    {
    }
}

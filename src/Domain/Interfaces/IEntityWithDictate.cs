/*
 * Exposes the dictate image and flagpole prefab names and accepts a new dictate image.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithDictate
    {
        string DictateImage { get; }
        string DictateFlagpolePrefab { get; }

        void AddDictate(string dictateImage);
    }
}

/*
 * Loads a whole data type from a named directory, or a single code-keyed model by its entity code.
 */
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Utils {
    public interface IDataLoader {
        T LoadAll<T>(string dataDirectoryName) where T : class, new();
        T LoadFromDirectory<T>(string entityCode, string directoryName) where T : class, IModel, new();
    }
}

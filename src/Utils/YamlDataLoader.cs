using System;
using System.IO;
using System.Linq;
using Orx.Core.GameData.Interfaces;
using YamlDotNet.Serialization;

namespace Orx.Core.Utils {
    /// <summary>
    /// Reads the game's data from YAML files under a root folder. A folder read by LoadAll holds
    /// one file per property of the model, named after it ("Cards.yaml" fills Cards); a folder
    /// read by LoadFromDirectory holds one file per entity, named after its code.
    /// </summary>
    public class YamlDataLoader : IDataLoader {
        private const string Extension = ".yaml";
        private readonly string _rootDirectory;
        private readonly IDeserializer _deserializer = new DeserializerBuilder().Build();

        public YamlDataLoader(string rootDirectory) {
            _rootDirectory = rootDirectory;
        }

        public T LoadAll<T>(string dataDirectoryName) where T : class, new() {
            var model = new T();
            var directory = Path.Combine(_rootDirectory, dataDirectoryName);
            foreach (var file in Directory.GetFiles(directory, "*" + Extension).OrderBy(x => x, StringComparer.Ordinal)) {
                var propertyName = Path.GetFileNameWithoutExtension(file);
                var property = typeof(T).GetProperty(propertyName)
                    ?? throw new InvalidDataException($"{file}: {typeof(T).Name} has no property '{propertyName}'");
                property.SetValue(model, Deserialize(file, property.PropertyType));
            }

            return model;
        }

        public T LoadFromDirectory<T>(string entityCode, string directoryName) where T : class, IModel, new() {
            var file = Path.Combine(_rootDirectory, directoryName, entityCode + Extension);
            var model = (T) Deserialize(file, typeof(T)) ?? new T();
            model.Code = entityCode;
            return model;
        }

        private object Deserialize(string file, Type type) {
            try {
                using var reader = File.OpenText(file);
                return _deserializer.Deserialize(reader, type);
            }
            catch (YamlDotNet.Core.YamlException e) {
                throw new InvalidDataException($"{file}: {e.Message}", e);
            }
        }
    }
}

/*
 * Persists the player's data as YAML in one folder that the constructor creates. The keys file is
 * read once into an in-memory KeyValues; every keyed load answers from that memory, and every
 * keyed save rewrites the whole file from it. Save models skip the memory: Load and Save read and
 * write the model's own file directly on each call. ClearAll empties both the keyed values, in
 * memory and on disk, and every save model file.
 */
using System.Collections.Generic;
using System.IO;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData;
using YamlDotNet.Serialization;

namespace Orx.Core.Utils {
    /// <summary>
    /// Keeps the player's data in YAML files under a folder: the keyed values in one file, each
    /// save model in a file named after its SaveModelCode.
    /// </summary>
    public class FileLocalStorage : ILocalStorage {
        private const string KeysFileName = "Keys.yaml";
        private const string SaveModelExtension = ".save.yaml";
        private readonly string _directory;
        private readonly ISerializer _serializer = new SerializerBuilder().Build();
        /// <summary>
        /// Fields in a file that the target type lacks are skipped rather than failing the load.
        /// </summary>
        private readonly IDeserializer _deserializer = new DeserializerBuilder().IgnoreUnmatchedProperties().Build();
        private readonly KeyValues _keyValues;

        /// <summary>
        /// The values of each type are kept apart, so one key may hold a value of every type.
        /// </summary>
        public class KeyValues {
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, bool> Bools { get; set; } = new Dictionary<string, bool>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
        }

        public FileLocalStorage(string directory) {
            _directory = directory;
            Directory.CreateDirectory(directory);
            var keysFile = Path.Combine(directory, KeysFileName);
            // A null result, as from an empty keys file, falls back to empty dictionaries so
            // _keyValues is never null.
            _keyValues = File.Exists(keysFile)
                ? _deserializer.Deserialize<KeyValues>(File.ReadAllText(keysFile)) ?? new KeyValues()
                : new KeyValues();
        }

        /// <summary>
        /// A key never saved yields null, not a default; the types are kept apart, so an int saved
        /// under a key is not found by LoadByKey.
        /// </summary>
        public string LoadByKey(string key) => _keyValues.Strings.TryGetValue(key, out var value) ? value : null;
        public void SaveByKey(string key, string value) => SaveKey(_keyValues.Strings, key, value);
        public bool? LoadByKeyBool(string key) => _keyValues.Bools.TryGetValue(key, out var value) ? value : null;
        public void SaveByKeyBool(string key, bool value) => SaveKey(_keyValues.Bools, key, value);
        public float? LoadByKeyFloat(string key) => _keyValues.Floats.TryGetValue(key, out var value) ? value : null;
        public void SaveByKeyFloat(string key, float value) => SaveKey(_keyValues.Floats, key, value);
        public int? LoadByKeyInt(string key) => _keyValues.Ints.TryGetValue(key, out var value) ? value : null;
        public void SaveByKeyInt(string key, int value) => SaveKey(_keyValues.Ints, key, value);

        public T Load<T>(SaveModelCode saveModelCode) where T : class, ISaveModel {
            var file = GetSaveModelFile(saveModelCode);
            // A missing file gives null, so callers must handle having no save yet.
            return File.Exists(file) ? _deserializer.Deserialize<T>(File.ReadAllText(file)) : null;
        }

        public void Save(SaveModelCode saveModelCode, ISaveModel entity) {
            File.WriteAllText(GetSaveModelFile(saveModelCode), _serializer.Serialize(entity));
        }

        public void Clear(SaveModelCode saveModelCode) {
            // File.Delete does nothing when the file is absent, so clearing an unsaved code is
            // harmless.
            File.Delete(GetSaveModelFile(saveModelCode));
        }

        public void ClearAll() {
            ClearAllSaveModels();
            _keyValues.Strings.Clear();
            _keyValues.Bools.Clear();
            _keyValues.Floats.Clear();
            _keyValues.Ints.Clear();
            File.Delete(Path.Combine(_directory, KeysFileName));
        }

        public void ClearAllSaveModels() {
            // The pattern needs the full ".save.yaml" ending, so Keys.yaml is left here and
            // ClearAll deletes it separately.
            foreach (var file in Directory.GetFiles(_directory, "*" + SaveModelExtension)) {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Saving a key again overwrites its value, and every call rewrites all four dictionaries
        /// to disk.
        /// </summary>
        private void SaveKey<T>(Dictionary<string, T> values, string key, T value) {
            values[key] = value;
            File.WriteAllText(Path.Combine(_directory, KeysFileName), _serializer.Serialize(_keyValues));
        }

        /// <summary>
        /// Concatenating the enum uses its name, so a code named Foo maps to Foo.save.yaml.
        /// </summary>
        private string GetSaveModelFile(SaveModelCode saveModelCode) =>
            Path.Combine(_directory, saveModelCode + SaveModelExtension);
    }
}

/*
 * Local storage that saves strings, bools, floats and ints by string key, and save models by save
 * model code. It can clear one save model code, all save models, or everything. The bool, float
 * and int loads return nullable types.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData;

namespace Orx.Core.Utils {
    public interface ILocalStorage {
        string LoadByKey(string key);
        void SaveByKey(string key, string value);
        bool? LoadByKeyBool(string key);
        void SaveByKeyBool(string key, bool value);
        float? LoadByKeyFloat(string key);
        void SaveByKeyFloat(string key, float value);
        int? LoadByKeyInt(string key);
        void SaveByKeyInt(string key, int value);
        T Load<T>(SaveModelCode saveModelCode) where T : class, ISaveModel;
        void Save(SaveModelCode saveModelCode, ISaveModel entity);
        void Clear(SaveModelCode saveModelCode);
        void ClearAll();
        void ClearAllSaveModels();
    }
}

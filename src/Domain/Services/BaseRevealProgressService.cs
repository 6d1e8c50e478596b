/*
 * Keeps a set of revealed item codes in memory and writes it to local storage each time a new code
 * is revealed. Subclasses supply the storage code, the save-model shape through CreateSaveModel,
 * and the test for whether anything still needs revealing. They may also tighten NeedsReveal,
 * which Reveal checks before adding a code.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public abstract class BaseRevealProgressService<T> : IRevealProgressService where T : class, IRevealProgressSaveModel
    {
        private readonly ILocalStorage _localStorage;
        private readonly HashSet<string> _revealedCodes;

        protected abstract SaveModelCode SaveModelCode { get; }

        protected BaseRevealProgressService(ILocalStorage localStorage, HashSet<string> revealedCodes)
        {
            _localStorage = localStorage;
            // A null set, as when nothing was saved yet, becomes an empty one, so Contains and Add
            // never see null.
            _revealedCodes = revealedCodes ?? new HashSet<string>();
        }

        public void Reveal(string itemCode)
        {
            // NeedsReveal runs first, so an override can refuse the code. HashSet.Add returns
            // false for a duplicate, so storage is written only when the set actually grows.
            if (NeedsReveal(itemCode) && _revealedCodes.Add(itemCode))
            {
                SaveData();
            }
        }

        public virtual bool NeedsReveal(string cardCode)
        {
            return !IsRevealed(cardCode);
        }

        public abstract bool SomeItemsNeedsReveal();

        protected bool IsRevealed(string cardCode)
        {
            return _revealedCodes.Contains(cardCode);
        }

        protected static T LoadData(ILocalStorage localStorage, SaveModelCode saveModelCode)
        {
            return localStorage.Load<T>(saveModelCode);
        }

        protected void SaveData()
        {
            // The whole current set is written each time, not just the new code.
            var saveModel = CreateSaveModel(_revealedCodes);
            _localStorage.Save(SaveModelCode, saveModel);
        }

        protected abstract T CreateSaveModel(HashSet<string> revealedCodes);
    }
}

/*
 * Tracks which tutorial event codes are passed, on top of a reveal-progress base that holds
 * revealed codes and does the saving. The public constructor loads the stored model and chains to
 * the private one. A missing model gives empty sets. Pass saves only when a code is new, and
 * CreateSaveModel packs revealed and passed codes together for that save.
 */
using System;
using System.Collections.Generic;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Services
{
    public class TutorialEventsProgressService : BaseRevealProgressService<TutorialEventsProgressSaveModel>,
        ITutorialEventsProgressService
    {
        readonly HashSet<string> _unsealedCodes;
        protected override SaveModelCode SaveModelCode => SaveModelCode.TutorialEventsProgressSaveModel;
        public TutorialEventsProgressService(ILocalStorage localStorage) : this(localStorage,
            LoadData(localStorage, SaveModelCode.TutorialEventsProgressSaveModel))
        {
        }

        TutorialEventsProgressService(
            ILocalStorage localStorage,
            TutorialEventsProgressSaveModel saveModel) : base(localStorage, saveModel?.RevealedCodes)
        {
            // Uses the loaded set instance itself, or a new empty set when nothing was stored.
            _unsealedCodes = saveModel?.UnsealedCodes ?? new HashSet<string>();
        }

        public bool IsPassed(string itemCode)
        {
            return _unsealedCodes.Contains(itemCode);
        }

        public void Pass(string itemCode)
        {
            // HashSet.Add returns false for a code already present, so passing it again writes
            // nothing.
            if (_unsealedCodes.Add(itemCode))
            {
                SaveData();
            }
            
        }

        /// <summary>
        /// Not usable on this service; any call throws NotSupportedException.
        /// </summary>
        public override bool SomeItemsNeedsReveal()
        {
            throw new NotSupportedException();
        }

        protected override TutorialEventsProgressSaveModel CreateSaveModel(HashSet<string> revealedCodes)
        {
            return new TutorialEventsProgressSaveModel(revealedCodes, _unsealedCodes);
        }
    }
}

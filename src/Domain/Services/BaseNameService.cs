/*
 * Hands out names one at a time from a localized settings string, in an order shuffled with the
 * stage's seeded random. The constructor fills a stack of names and GetFreeName pops from it,
 * refilling and reshuffling only when the stack is empty, so a name repeats only after the whole
 * list has been used. If the key cannot be translated or yields no codes, GetFreeName returns an
 * empty string.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.LocalizationData;

namespace Orx.Core.Domain.Services
{
    public abstract class BaseNameService
    {
        private readonly RandomService _randomService;
        private readonly string _localizationKey;
        private readonly Stack<string> _nameStack = new Stack<string>();
        
        protected BaseNameService(RandomService randomService, string localizationKey)
        {
            _randomService = randomService;
            _localizationKey = localizationKey;
            TryPopulateTitles(_nameStack, _localizationKey);
        }

        public string GetFreeName()
        {
            if (_nameStack.Count < 1)
            {
                if (!TryPopulateTitles(_nameStack, _localizationKey))
                {
                    return string.Empty;
                }
            }

            return _nameStack.Pop();
        }

        /// <summary>
        /// Pushes the shuffled codes onto the given stack and reports whether the stack holds
        /// anything afterwards, so a failed translation on an empty stack returns false.
        /// </summary>
        private bool TryPopulateTitles(Stack<string> nameStack, string localizationKey)
        {
            if (LocalizationDataManager.TryTranslate(localizationKey, out string settingsString))
            {
                var orderedCodes = settingsString.SettingsStringToCodes()
                    .OrderByRandom(_randomService.GetStageRandomWithSeed());
                
                foreach (var code in orderedCodes)
                {
                    nameStack.Push(code);
                }
            }

            return nameStack.Count > 0;
        }
    }
}

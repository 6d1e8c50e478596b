using System.Linq;
using Orx.Core.Domain.Environments;
using Orx.Core.Environments;
using Orx.Core.GameData;
using Orx.Core.LocalizationData;
using Xunit;

namespace Orx.Core.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheShippedDataAndStartsTheGlobalScope()
        {
            var gameDataManager = GameFixture.Session.GameDataManager;

            Assert.Same(gameDataManager, GameDataManager.Instance);
            Assert.True(ApplicationEnvironment.IsStarted);
            Assert.True(GlobalScope.IsActive);
            Assert.Contains("medieval", gameDataManager.Fractions.Keys);
            Assert.Contains("slav", gameDataManager.Fractions.Keys);
            Assert.True(gameDataManager.Cards.Values.Count() > 1);
        }

        [Fact]
        public void TranslationsComeFromTheChosenLanguageAndFallBackToEnglish()
        {
            _ = GameFixture.Session;

            Assert.Equal("Slawische Stämme", LocalizationDataManager.Translate("Fraction_slav_title"));
            Assert.Equal("Act 2 (description)", LocalizationDataManager.Translate("Act_2_description"));
            Assert.Equal("no_such_key", LocalizationDataManager.Translate("no_such_key"));
            Assert.False(LocalizationDataManager.TryTranslate("no_such_key", out _));
        }
    }
}

using Orx.Core.Environments;
using Orx.Core.Environments.Enums;
using Orx.Core.LocalizationData;
using Xunit;

namespace Orx.Core.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartPrecalculatesTheCardsAndStartsAProductionEnvironment()
        {
            var cards = GameFixture.Session.GameDataManager.Cards;

            // Precalculate: a card takes its flags from the buildings of its tile, the camp it
            // spawns and its neighbours in its upgrade list.
            Assert.True(cards.GetItem("tile_castle_wall").HasCastles);
            Assert.False(cards.GetItem("tile_castle_wall").HasRoads);
            Assert.True(cards.GetItem("tile_field_road").HasRoads);
            Assert.False(cards.GetItem("tile_field_road").HasCastles);
            Assert.True(cards.GetItem("tile_nomad_camp").HasNomadLand);
            Assert.Equal("camp_swordsmen", cards.GetItem("card_camp_swordsmen").SpawnObjectCampData.Code);
            Assert.Equal("card_spell_gold_tier_2", cards.GetItem("card_spell_gold").UpgradeNextCardCode);
            Assert.Equal("card_spell_gold", cards.GetItem("card_spell_gold_tier_2").UpgradePrevCardCode);
            // Neither the editor nor a debug build, on no Steam branch: production.
            Assert.Equal(ApplicationEnvironmentType.Production, ApplicationEnvironment.Type);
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

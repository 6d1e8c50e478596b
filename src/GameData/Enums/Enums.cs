/*
 * Defines the enumerations that game data uses for spell kinds, stage and tile types, unit kinds
 * and state sets, story page layouts, summon placements, target scan filters, weather and wonders.
 * None of them gives explicit values, so each member's number is its zero-based position, and
 * inserting or reordering a member renumbers every member after it.
 */
namespace Orx.Core.GameData.Enums {
    /// <summary>
    /// SpellType has no Undefined member, so default(SpellType) and any unset field of this type
    /// read as DuskBringer, its first member with value 0.
    /// </summary>
    public enum SpellType {
        DuskBringer, UpgradeRuneInHandCards, AddDamageByCastlePartCount, ChangeWarriorModel,
        RestoreCaravans, AddWarriorsToCampsWithinZone, Geology, Orchard, MercenaryContract,
        Tournament, Etherlord, Epiphany, FullHealOrx, DamageAllOrx, KarmicDonation,
        Pasture, CheeseDairy, SpawnWonder, ElementSwitch, AboveTheLaw, AntiRoad,
        RandomTowers, Fortification, CampToTile, Hallucination, SoulHealerAscension,
        CreateCircle, StartContract, HolidaySun, HolidayMoon, HolidaySage, DoNothing,
        CoinsPerRoad, AddItem, AddCardToPlayerDeck, AddWorldBuff, AddWorldPerk,
        AddArtifactToMission, DelayWaveOnRoadLenght, AddTimeToWaveSpawn,
        AddNextWaveCountMultiplier, AddOrxCardOnMissionEnd, AddOrxWavesToMission,
        SetDictate, SetCommander, EnchantWeaponInHandCards, ResetHand, AddGold,
        Restore, Pooling, DebugDestroy
    }
    
    public enum StageType { MissionNode, EventNode, Cross }
    public enum StartCastleType { House, Fortress, Castle }
    /// <summary>
    /// Putting Undefined first makes it value 0 and so the default of an unset field or a new array
    /// element. Several enums here, StateSet among them, follow this pattern.
    /// </summary>
    public enum StateSet {
        Undefined, DefaultOrx, DefaultWarrior, IdleWarrior, DefaultBorealUnit,
        BorealDruidUnit, FortifiedWarrior, GigaBerserk, TrojanOrx, DemolisherOrx, MedevacOrx
    }
    
    public enum StoryPageEntryType {
        Undefined, StoryPartImageUp, StoryPartImageRight, StoryPartImageDown,
        StoryPartImageLeft, Image
    }
    
    public enum StoryPartType { Undefined, OrxClan, OrxCommander, Ascension }
    public enum SummonPosition { Full, Center, Corner, OneSide, TwoSides, Curved }
    public enum TargetScanFilterType { Default, MinHealth, MaxHealth, DamagedWithMinCurrentHealth, OnlyTaunt }
    public enum TileType { Player, Neutral, NeutralDestructible }
    
    public enum TradingPostMode { None, TradingPost, Bazaar }
    
    public enum TutorialEventScene { Undefined, Mission }
    
    /// <summary>
    /// In UnitType, Warrior is 1 and BerserkOrx, the last of its 23 members, is 22.
    /// </summary>
    public enum UnitType {
        Undefined, Warrior, IllusionaryWarrior, Caravan, DefaultOrx, GigaOrx, MageOrx,
        BossWizdomiac, BossBrutalkh, BossTrixturgh, BossFinal, TotemAgro, Monster,
        BorealWarrior, BorealArcher, BorealDruid, BorealRogue, BorealMage,
        TrojanOrx, DemolisherOrx, MedevacOrx, ArcherOrx, BerserkOrx
    }
    
    /// <summary>
    /// An unset WeatherIntensity is Undefined (0), while VeryWeak is 1 and Strong is 4.
    /// </summary>
    public enum WeatherIntensity { Undefined, VeryWeak, Weak, Normal, Strong }
    public enum WeatherType { Clear, Rain, Snow, Sandstorm, Magicstorm, Tremmors, Sunny, Twilight, Windy, Smoggy }
    public enum WonderType { Undefined, Treasure, Monster, MonstersLair, Relic }
}

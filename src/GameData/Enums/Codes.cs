/*
 * Declares the numeric codes the game data uses for biomes, factions, buildings, attributes,
 * cards, mission events, plugins and other fixed sets, each as a [Serializable] enum. Nearly every
 * member has an explicit number, so a member's value does not depend on where it is declared, and
 * a new member must take a fresh, unused number. SoilFillType is the exception and relies on
 * implicit numbering. Several enums reuse a member name from another enum at a different number,
 * so values move between them by name, not by casting. IGameDataManager keys several of its
 * collections by these codes.
 */
using System;

namespace Orx.Core.GameData.Enums
{
    //Don't reorder codes
    [Serializable]
    public enum BiomeCode
    {
        /// <summary>
        /// BiomeCode has no Undefined member, so default(BiomeCode) and any unset field of this
        /// type read as Summer (0).
        /// </summary>
        Summer = 0,
        Winter = 1,
        Desert = 2,
        Magic = 3
    }

    //Don't reorder codes
    [Serializable]
    public enum BuildingType
    {
        /// <summary>
        /// With Undefined at 0, default(BuildingType) and an unset field read as Undefined rather
        /// than as a real building kind. Shared names carry different numbers in EntityType: Tower
        /// is 7 here and 3 there, while Castle is 1 in both. Map between the two enums by name.
        /// </summary>
        Undefined = 0,
        Castle = 1,
        BuildingCastle = 2,
        Road = 3,
        Other = 4,
        Vault = 5,
        Soil = 6,
        Tower = 7,
        Fence = 8,
        Village = 9,
        Wonder = 10
    }

    //Don't reorder codes
    [Serializable]
    public enum FactionCode
    {
        /// <summary>
        /// FactionCode has no Undefined member, so default(FactionCode) is Medieval (0).
        /// </summary>
        Medieval = 0,
        Arabian = 1,
        Slav = 2,
        Asian = 3
    }

    //Don't reorder codes
    [Serializable]
    public enum CardFractionCode
    {
        /// <summary>
        /// CardFractionCode repeats FactionCode's four names at other values and in another order.
        /// Medieval 0→4 and Arabian 1→5 shift by four, but Slav 2→7 and Asian 3→6 do not, so
        /// neither a cast nor a fixed offset converts a FactionCode. A direct cast of
        /// FactionCode.Medieval (0) yields CurrentCampaignFaction.
        /// </summary>
        CurrentCampaignFaction = 0,
        AnotherFaction = 1,
        Neutral = 2,
        Artifact = 3,
        Medieval = 4,
        Arabian = 5,
        Asian = 6,
        Slav = 7
    }

    //Don't reorder codes
    [Serializable]
    public enum BuffStackMode
    {
        /// <summary>
        /// A BuffStackMode field holds Undefined (0) until it is set.
        /// </summary>
        Undefined = 0,
        SingleByGroup = 1,
        CombineByGroup = 2,
        Stack = 3,
        CombineInArea = 4,
        ReplaceByGroup = 5
    }

    //Don't reorder codes
    [Serializable]
    public enum AttributeEnum
    {
        /// <summary>
        /// AttributeEnum members identify attributes and are separate from the enums that share
        /// their names. AttributeEnum.DamageType is 29, HealType 57 and BehaviourMode 43, so
        /// casting one of these to the DamageType, HealType or BehaviourMode enum gives an
        /// undefined value rather than a matching member. IGameDataManager.Attributes is keyed by
        /// this enum.
        /// </summary>
        Element = 0,
        Health = 1,
        Shield = 2,
        InitialAdditionalShieldHealthPercent = 3,
        AutoHeal = 4,
        Width = 5,
        Height = 6,
        Damage = 7,
        DamageBonusPerTile = 8,
        Speed = 9,
        RotateSpeed = 10,
        IncomingDamageLimitInHealthPercent = 11,
        DazeRange = 12,
        AgrRange = 13,
        AttackRange = 14,
        AttackRpm = 15,
        ArrowSpeed = 16,
        ArrowCount = 17,
        AoeRange = 18,
        ArrowAccuracy = 19,
        TickCount = 20,
        RayDamageGrowFlatMax = 21,
        RayStrikesToMax = 22,
        RayDamageResetTimerSec = 23,
        HealthDrain = 24,
        ChainCount = 25,
        SilverPerKill = 26,
        RuneSlots = 27,
        AddBuffOnDamage = 28,
        DamageType = 29,
        DamageEffects = 30,
        Tags = 31,
        TargetTags = 32,
        AntiFogRange = 33,
        RevealRange = 34,
        Stunned = 35,
        AvoidAoe = 36,
        ZoneRange = 37,
        WonderScanRange = 38,
        CollectTreasureRpm = 39,
        SilverPerPoint = 40,
        UnloadTimeRpm = 41,
        AdditionalSummonCount = 42,
        BehaviourMode = 43,
        DamageImmune = 44,
        MovePricePerPoint = 45,
        Spikes = 46,
        Stealth = 47,
        Defence = 48,
        AoeDefence = 49,
        DefenceIgnore = 50,
        DefencePenetration = 51,
        ResurrectionChance = 52,
        Taunt = 53,
        Souls = 54,
        InstantKillChance = 55,
        InstantKillImmune = 56,
        HealType = 57,
        TimeToRestore = 58,
        BankCapacity = 59,
        HandCardCount = 60,
        RoadPriceDiscount = 61,
        TilePriceDiscount = 62,
        SpellPriceDiscount = 63,
        NomadLandPriceDiscount = 64,
        PreviewCardCount = 65,
        GoldPerTick = 66,
        StartingGold = 67,
        StartingRedrawCount = 68,
        RedrawCountPerWaveDefeat = 69,
        OrxCardRewardCountIncrement = 70,
        DamagePercentOnCastSpell = 71,
        Fatigue = 72,
        FatiguePerShuffle = 73,
        /// <summary>
        /// CastleRange at 74 is the highest value, and 0 through 74 are all used. A new attribute
        /// takes 75 or above.
        /// </summary>
        CastleRange = 74
    }

    //Don't reorder codes
    [Serializable]
    public enum AttributeType
    {
        /// <summary>
        /// DamageType (6), HealType (7) and BehaviourMode (8) share names with enums in this
        /// namespace, but here they are plain members of AttributeType with these numbers. The
        /// default value is IntegerFlatPercent (0).
        /// </summary>
        IntegerFlatPercent = 0,
        IntegerFlatOnly = 1,
        FloatPercent = 2,
        FloatOnly = 3,
        Bit = 4,
        StringList = 5,
        DamageType = 6,
        HealType = 7,
        BehaviourMode = 8,
        Element = 9
    }

    //Don't reorder codes
    [Serializable]
    public enum AttributeFormat
    {
        Default = 0,
        RpmToSec = 1,
        Range = 2,
        IntegerPercentage = 3
    }

    //Don't reorder codes
    [Serializable]
    public enum AttributeGroupCode
    {
        Undefined = 0,
        Attack = 1,
        Defence = 2,
        Other = 3
    }

    //Don't reorder codes
    [Serializable]
    public enum BossType
    {
        Regular = 0,
        Final = 1
    }

    //Don't reorder codes
    [Serializable]
    public enum BuffActionConditionType
    {
        KillOrx = 0,
        LossesSquadWarrior = 1
    }

    //Don't reorder codes
    [Serializable]
    public enum CampType
    {
        /// <summary>
        /// CampType has no Undefined member, so an unset field reads as Warrior (0).
        /// </summary>
        Warrior = 0,
        Boreal = 1,
        Illusionary = 2,
        IllusionaryBoreal = 3
    }


    //Don't reorder codes
    [Serializable]
    public enum CardRareType
    {
        Common = 0,
        Rare = 1,
        Legendary = 2,
        Curse = 3
    }


    //Don't reorder codes
    [Serializable]
    public enum CardSpawnObject
    {
        Camp = 0,
        Unit = 1,
        Building = 2
    }


    //Don't reorder codes
    [Serializable]
    public enum CardSuperType
    {
        Undefined = 0,
        Tile = 1,
        Spell = 2,
        Artifact = 3,
        Adviser = 4
    }


    //Don't reorder codes
    [Serializable]
    public enum CardType
    {
        /// <summary>
        /// Value 4 is unassigned, since Rune is 3 and Spell is 5. (CardType)4 is therefore an
        /// undefined value: Enum.IsDefined returns false for it and ToString renders it as "4".
        /// </summary>
        Undefined = 0,
        Tile = 1,
        Spawn = 2,
        Rune = 3,
        Spell = 5,
        Tower = 6,
        Artifact = 7,
        AllTower = 8,
        Weapon = 9,
        Dictate = 10,
        Commander = 11,
        Adviser = 12
    }


    //Don't reorder codes
    [Serializable]
    public enum Direction
    {
        /// <summary>
        /// Values run clockwise from Top. (value + 1) % 4 turns one side clockwise and (value + 2)
        /// % 4 gives the opposite side; for example, Left (3) + 1 wraps to Top (0).
        /// </summary>
        Top = 0,
        Right = 1,
        Bottom = 2,
        Left = 3
    }

    //Don't reorder codes
    [Serializable]
    public enum CommanderType
    {
        Objective = 0,
        Neuro = 1,
        Recruiter = 2
    }

    //Don't reorder codes
    [Serializable]
    public enum DamageEffectType
    {
        Undefined = 0,
        Puddle = 1
    }

    //Don't reorder codes
    [Serializable]
    public enum DamageElementType
    {
        /// <summary>
        /// DamageElementType has no Undefined member, so default(DamageElementType) is Physic (0).
        /// </summary>
        Physic = 0,
        Acid = 1,
        Aoe = 2,
        Fire = 3,
        Light = 4
    }


    //Don't reorder codes
    [Serializable]
    public enum DamageType
    {
        Undefined = 0,
        Arrow = 1,
        Ray = 2,
        Line = 3,
        Melee = 4,
        Explode = 5
    }


    //Don't reorder codes
    [Serializable]
    public enum DictateType
    {
        Undefined = 0,
        Empty = 1,
        Perk = 2,
        ShadowAmulet = 3,
        Curse = 4,
        Motivation = 5
    }


    //Don't reorder codes
    [Serializable]
    public enum ElementCode
    {
        /// <summary>
        /// Neutral at 0 is the default ElementCode. IGameDataManager keys both Elements and
        /// Villages by this enum.
        /// </summary>
        Neutral = 0,
        Fire = 1,
        Water = 2,
        Wind = 3,
        Earth = 4,
        Fury = 5,
        Darkness = 6,
        Aether = 7,
        Sacred = 8
    }


    //Don't reorder codes
    [Serializable]
    public enum EnchantCode
    {
        Undefined = 0,
        MakeFavourite = 1,
        MakeLoop = 2,
        MakeStatic = 3,
        AddUsages = 4,
        DecreasePrice = 5,
        RemoveExhaust = 6,
        ImbueFlame = 7,
        SpeedDemons = 8
    }


    //Don't reorder codes
    [Serializable]
    public enum EntityType
    {
        /// <summary>
        /// EntityType has no Undefined member, so default(EntityType) is TileStandard (0).
        /// </summary>
        TileStandard = 0,
        Castle = 1,
        CastlePart = 2,
        Tower = 3,
        Road = 4,
        RoadPart = 5,
        Camp = 6,
        Building = 7,
        BuildingCastle = 8,
        Unit = 9,
        WavePart = 10,
        Vault = 11,
        GoldGenerator = 12,
        World = 13,
        UnitSquad = 14,
        TileSoil = 15,
        Perk = 16,
        Wonder = 17,
        FencePart = 18,
        CirclePlatform = 19
    }


    //Don't reorder codes
    [Serializable]
    public enum GroundType
    {
        Any = 0,
        Field = 1,
        Road = 2,
        Castle = 3,
        Lake = 4,
        Mountain = 5,
        NomadLand = 6
    }


    //Don't reorder codes
    [Serializable]
    public enum HealType
    {
        Undefined = 0,
        Arrow = 1,
        Ray = 2,
        Potion = 3,
        Vampire = 4,
        Auto = 5
    }


    //Don't reorder codes
    [Serializable]
    public enum InGameEventCode
    {
        /// <summary>
        /// InGameEventCode shares several names with MissionEvent at other numbers. QuestCompleted
        /// is 11 here and 36 there, FatigueChanged is 15 versus 27, and VaultOpened is 6 versus 51,
        /// so convert between the two enums by name.
        /// </summary>
        Undefined = 0,
        CampaignOpenAnyShop = 1,
        MissionFirstTimeOrxPlayCard = 2,
        MissionNotFirstTimeOrxPlayCard = 3,
        MissionVictory = 4,
        MissionDefeat = 5,
        VaultOpened = 6,
        WaveSpawned = 7,
        WaveEnteredBattle = 8,
        WaveDefeated = 9,
        OrxCardPlayed = 10,
        QuestCompleted = 11,
        AdviserPlayCards = 12,
        MissionBuffAdded = 13,
        MissionBuffRemoved = 14,
        FatigueChanged = 15
    }


    //Don't reorder codes
    [Serializable]
    public enum ItemType
    {
        Undefined = 0,
        ItemFreeTile = 1,
        ItemFreeSpell = 2,
        ItemFreeCamp = 3,
        ItemFreeCastlePart = 4,
        ItemDoubleNextWave = 5,
        ItemHandCardPriceIncrease = 6,
        ItemFreeWeapon = 7,
        ItemFreeDictate = 8,
        ItemGoldSack = 9,
        ItemRedPass = 10,
        ItemAmplifier = 11
    }

    //Don't reorder codes
    [Serializable]
    public enum LogMessageImportance
    {
        Default = 0,
        Medium = 1,
        High = 2
    }

    //Don't reorder codes
    [Serializable]
    public enum MissionComplexity
    {
        Basic = 0,
        Elite = 1,
        Heroic = 2
    }

    //Don't reorder codes
    [Serializable]
    public enum MissionEvent
    {
        /// <summary>
        /// MissionEvent has no Undefined member, so default(MissionEvent) is TutorialEventRaised
        /// (0). Values run from 0 to 68 without gaps, so a new event takes 69.
        /// </summary>
        TutorialEventRaised = 0,
        ActNodeFinished = 1,
        Tick = 2,
        RevealTick = 3,
        TargetingTick = 4,
        DamagingTick = 5,
        ResetCacheTick = 6,
        HealTick = 7,
        ResurrectTick = 8,
        DestroyTick = 9,
        Win = 10,
        Lose = 11,
        DayStarted = 12,
        NightStarted = 13,
        GoldSpent = 14,
        GoldBurned = 15,
        RequestDelayedGold = 16,
        BuildingCooldownCounterCreated = 17,
        BuildingCooldownCounterRemoved = 18,
        RestoreByTimeCooldownCounterCreated = 19,
        RestoreByTimeCooldownCounterRemoved = 20,
        AddTowerDeactivatedIcon = 21,
        RemoveTowerDeactivatedIcon = 22,
        RoadPriceDiscountChanged = 23,
        TilePriceDiscountChanged = 24,
        SpellPriceDiscountChanged = 25,
        NomadLandPriceDiscountChanged = 26,
        FatigueChanged = 27,
        MissionPerkAdded = 28,
        MissionPerkRemoved = 29,
        MissionPerkReplaced = 30,
        MissionBuffAdded = 31,
        MissionBuffRemoved = 32,
        MissionBuffGroupRemoved = 33,
        OverallElementChanged = 34,
        TileSoilRemoved = 35,
        QuestCompleted = 36,
        ElementProviderAdded = 37,
        ElementProviderRemoved = 38,
        ElementProviderChanged = 39,
        WaveEnteredBattle = 40,
        UnitArrowStrike = 41,
        UnitArrowHeal = 42,
        OrxPortalSpawned = 43,
        TileAdded = 44,
        CastleAdded = 45,
        CastleDestroyed = 46,
        CastlePartAdded = 47,
        BuildingDestroyed = 48,
        CirclePlatformAdded = 49,
        CampAllUnitsDestroyed = 50,
        VaultOpened = 51,
        VillageOpened = 52,
        VillageToOrxSpawnPoint = 53,
        VillageQuestsCompleted = 54,
        LocationBlocked = 55,
        HandCardAdded = 56,
        CardExhausted = 57,
        ArtifactAddedToMission = 58,
        WonderAdded = 59,
        WonderFinished = 60,
        Explode = 61,
        DeckReshuffled = 62,
        NomadLandPartAdded = 63,
        NomadLandAdded = 64,
        BorealShopAdded = 65,
        DisposeOnError = 66,
        ForceDestroyed = 67,
        EntityInstantlyKilled = 68
    }


    //Don't reorder codes
    [Serializable]
    public enum ObstacleCode
    {
        /// <summary>
        /// Undefined at 0 is the default ObstacleCode. SoilFillType reuses several of these names
        /// at other numbers.
        /// </summary>
        Undefined = 0,
        Full = 1,
        FullRound = 2,
        Half = 3,
        Quarter = 4,
        Center = 5,
        CenterSmall = 6,
        TopSide = 7,
        TopRightSides = 8,
        TopBottomSides = 9,
        TopRightBottomSides = 10,
        Corner = 11,
        FieldStraight = 12,
        RoadsideSmall = 13,
        FullRoundX4 = 14
    }


    //Don't reorder codes
    [Serializable]
    public enum PerkTarget
    {
        /// <summary>
        /// PerkTarget names overlap EntityType's at other numbers: Castle is 2 here and 1 in
        /// EntityType, and Road is 3 here and 4 there. Casting between the two enums mismatches
        /// targets.
        /// </summary>
        Building = 0,
        BuildingCastle = 1,
        Castle = 2,
        Road = 3,
        Unit = 4,
        World = 5
    }


    //Don't reorder codes
    [Serializable]
    public enum PerkCategory
    {
        Undefined = 0,
        Rune = 1,
        Area = 2,
        Other = 3,
        Zone = 4,
        Road = 5,
        Circle = 6,
        WeaponPolish = 7
    }

    //Don't reorder codes
    [Serializable]
    public enum PlayerKeyPressType
    {
        Down = 0,
        Up = 1,
        Pressed = 2
    }

    //Don't reorder codes
    [Serializable]
    public enum PluginType
    {
        /// <summary>
        /// Values 0 through 51 are used without gaps. The trailing comma after the last member is
        /// legal C# and adds no member.
        /// </summary>
        Undefined = 0,
        GoldForTileDeploy = 1,
        FreeItemForWaveDefeat = 2,
        ApplyBuffToOrxOverTime = 3,
        VillagePlugin = 4,
        Barracks = 5,
        Forge = 6,
        CardToGold = 7,
        CardForCard = 8,
        RestoreUseCount = 9,
        CardToRandomRunes = 10,
        CardForGoldCapacity = 11,
        Depository = 12,
        GoldForInfluenceZone = 13,
        TradingPost = 14,
        Bazaar = 15,
        BarracksTrigger = 16,
        Library = 17,
        AddMissionPerkOnCastleAdded = 18,
        RoyalMarket = 19,
        AlleyHeroes = 20,
        BastionVoidwalker = 21,
        BastionRevenge = 22,
        BastionBrander = 23,
        FightClub = 24,
        WorldIllusionistInactivityPunishment = 25,
        WorldAddCardsToDeckOnWaveSpawn = 26,
        WorldAddBuffToSpawnedUnit = 27,
        WorldFirstBlood = 28,
        WorldAddPortalOnCastSpell = 29,
        WorldKingLegacy = 30,
        WorldTaxPouch = 31,
        WorldAddItemOnStartAndRedraw = 32,
        WorldRevenge = 33,
        WorldHerbalTea = 34,
        WorldFieldRepairs = 35,
        WorldWoodenToys = 36,
        WorldTalismanOfDuality = 37,
        WorldWitchbaneAscension = 38,
        WorldOverflowingCauldron = 39,
        WorldHoldTheLine = 40,
        WorldIronCurtain = 41,
        SpawnWonders = 42,
        Warchief = 43,
        BorealShop = 44,
        BorealCamp = 45,
        Roof = 46,
        TrainingCamp = 47,
        Holiday = 48,
        HolidaySage = 49,
        HolidayEmpower = 50,
        BuildingCastleVoidwalker = 51,
    }


    //Don't reorder codes
    [Serializable]
    public enum QuestType
    {
        Undefined = 0,
        BuildRoads = 1,
        BuildCastles = 2,
        BuildCamps = 3,
        MakeRedraws = 4,
        PlayCards = 5,
        DefeatWaves = 6,
        CloseNomadLand = 7
    }

    //Don't reorder codes
    [Serializable]
    public enum RewardCardSelectMode
    {
        Undefined = 0,
        SelectOne = 1,
        BanOther = 2
    }

    /// <summary>
    /// Unlike its neighbours, RewardTypeCode has no reorder note. Every member still has an
    /// explicit number, so reordering the declarations leaves values unchanged, while renumbering
    /// would change them. IGameDataManager.RewardTypes is keyed by this enum.
    /// </summary>
    [Serializable]
    public enum RewardTypeCode
    {
        Undefined = 0,
        AddCard = 1,
        AddRandomOrxCard = 2,
        AddRandomCard = 3,
        DuplicateCard = 4,
        RemoveCard = 5,
        UpgradeCard = 6,
        EnchantCard = 7
    }


    //Don't reorder codes
    [Serializable]
    public enum Rotation
    {
        /// <summary>
        /// Each value counts quarter turns, so degrees are value × 90; for example, Rotation270 is
        /// 3 × 90. (value + 1) % 4 adds one quarter turn and wraps Rotation270 back to Rotation0.
        /// </summary>
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }


    //Don't reorder codes
    [Serializable]
    public enum RuneType
    {
        Undefined = 0,
        Neuro = 1
    }


    //Don't reorder codes
    [Serializable]
    public enum SaveModelCode
    {
        /// <summary>
        /// SaveModelCode has no Undefined member, so default(SaveModelCode) is PlayerSaveModel (0).
        /// </summary>
        PlayerSaveModel = 0,
        CampaignSaveModel = 1,
        ShopSaveModel = 2,
        RewardNodeSaveModel = 3,
        FractionSaveModel = 4,
        ProgressPointsSaveModel = 5,
        UnlockableShopSaveModel = 6,
        StoryProgressSaveModel = 7,
        FractionCardsProgressSaveModel = 8,
        ArtifactCardsProgressSaveModel = 9,
        AdviserCardsProgressSaveModel = 10,
        OrxCardsProgressSaveModel = 11,
        TutorialEventsProgressSaveModel = 12,
        CrownShopSaveModel = 13
    }


    /// <summary>
    /// Only Full is numbered. The rest take implicit values: Center 1, TopSide 2, TopRightSides 3,
    /// TopBottomSides 4 and TopRightBottomSides 5. Inserting or reordering a member therefore
    /// shifts every later value. The same names exist in ObstacleCode, but there Center is 5 and
    /// TopSide is 7, so the two enums do not convert by cast.
    /// </summary>
    [Serializable]
    public enum SoilFillType
    {
        Full = 0,
        Center,
        TopSide,
        TopRightSides,
        TopBottomSides,
        TopRightBottomSides,
    }

    /// <summary>
    /// AnimationSet shares names with BehaviourMode at other numbers: DefaultWarrior is 5 here and
    /// 2 there, and TrojanOrx is 8 versus 10. A value of one enum is not a valid value of the
    /// other.
    /// </summary>
    [Serializable]
    public enum AnimationSet
    {
        Orx = 0,
        Monster = 1,
        GigaOrx = 2,
        BorealWarrior = 3,
        BorealDruid = 4,
        DefaultWarrior = 5,
        FortifiedWarrior = 6,
        IllusionaryWarrior = 7,
        TrojanOrx = 8,
        DemolisherOrx = 9,
        MedevacOrx = 10,
    }

    /// <summary>
    /// Blank lines only group the members visually, and numbering continues across them. Undefined
    /// at 0 is the default value.
    /// </summary>
    [Serializable]
    public enum BehaviourMode
    {
        Undefined = 0,

        DefaultOrx = 1,

        DefaultWarrior = 2,
        FortifiedWarrior = 3,
        IdleWarrior = 4,
        GigaBerserk = 5,
        TitanBreaker = 6,
        BountyHunter = 7,

        DefaultBorealUnit = 8,
        BorealDruidUnit = 9,
        TrojanOrx = 10,
        DemolisherOrx = 11,
        MedevacOrx = 12
    }
}

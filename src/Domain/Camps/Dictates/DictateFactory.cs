/*
 * Picks the concrete dictate from the model's Type and passes each dictate only the services it
 * uses. Perk, ShadowAmulet, Curse and Motivation are handled, and any other type throws
 * ArgumentOutOfRangeException. Each constructor applies its perk, buffs or subscriptions at once,
 * so the dictate is already active when it is returned. The entity must be a Camp, because
 * MotivationDictate needs Camp events.
 */
using System;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Dictates
{
    public static class DictateFactory
    {
        public static IDictate CreateDictate(DictateModel dictateModel, Camp entity, IGameDataManager gameDataManager,
            IMissionDataManager missionDataManager, IPerkService perkService, 
            MissionMessenger missionMessenger, MotivationObserver motivationObserver)
        {
            switch (dictateModel.Type)
            {
                case DictateType.Perk:
                    return new PerkDictate(dictateModel, entity, missionDataManager, perkService);
                case DictateType.ShadowAmulet:
                    return new ShadowAmuletDictate(dictateModel, entity, gameDataManager, missionDataManager, perkService);
                case DictateType.Curse:
                    return new CurseDictate(dictateModel, entity, gameDataManager, missionDataManager, perkService, missionMessenger);
                case DictateType.Motivation:
                    return new MotivationDictate(dictateModel, entity, missionDataManager, perkService, motivationObserver);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

/*
 * Keeps one mission perk in step with its holiday providers: on a cache reset it combines the
 * upgrades of every provider, each scaled by that provider's multiplier, into a single Perk under
 * this observer's template code, and adds, replaces or removes that perk through IPerkService.
 */
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Observers
{
    public class MissionPerkHolidayObserver : BaseHolidayObserver<IMissionPerkHolidayProvider>, IMissionPerkHolidayObserver
    {
        private readonly IPerkService _perkService;
        private readonly PerkTemplateModel _perkTemplateModel;
        private Perk _currentPerk;

        public MissionPerkHolidayObserver(PerkTemplateModel perkTemplateModel,
            IPerkService perkService,
            MissionMessenger missionMessenger)
            : base(missionMessenger)
        {
            _perkService = perkService;
            _perkTemplateModel = perkTemplateModel;
        }

        protected override void Recalculate()
        {
            int holidayProvidersCount = Providers.Entities.Count;

            // With no providers left, the perk this observer added is removed from the mission.
            if (holidayProvidersCount == 0)
            {
                if (_currentPerk != null)
                {
                    _perkService.RemoveMissionPerk(_currentPerk);
                }

                return;
            }

            AttributeUpgradeModel[] initialUpgradesArray = null;
            for (int i = 0; i < holidayProvidersCount; i++)
            {
                IMissionPerkHolidayProvider provider = Providers.Entities[i];

                PerkTemplateModel itemPerkTemplateModel = provider.PerkTemplate;
                AttributeUpgradeModel[] itemsUpgradesArray =
                    PerkHelper.MultiplyAttributeUpgradeModels(itemPerkTemplateModel.Upgrades,
                        provider.GetMultiplier());

                // The first provider's scaled upgrades become the base array, and each later
                // provider's scaled upgrades are merged into it with UnionAttributeUpgradeModels.
                if (initialUpgradesArray == null)
                {
                    initialUpgradesArray =
                        PerkHelper.MultiplyAttributeUpgradeModels(itemPerkTemplateModel.Upgrades,
                            provider.GetMultiplier());
                }
                else
                {
                    PerkHelper.UnionAttributeUpgradeModels(initialUpgradesArray, itemsUpgradesArray);
                }
            }

            // The perk code and template come from this observer; only the upgrades come from the
            // providers.
            Perk updatedPerk = new Perk(_perkTemplateModel.PerkCode, _perkTemplateModel, initialUpgradesArray);

            // An existing perk is replaced rather than added again, and the new perk becomes the
            // one to replace or remove next time.
            if (_currentPerk != null)
            {
                _perkService.ReplaceMissionPerk(_currentPerk, updatedPerk);
            }
            else
            {
                _perkService.AddMissionPerk(updatedPerk);
            }

            _currentPerk = updatedPerk;
        }
    }
}

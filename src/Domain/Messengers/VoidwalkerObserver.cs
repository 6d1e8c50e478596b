/*
 * Maintains one mission perk that combines the attributes of every registered voidwalker provider.
 * Register and Remove update the provider set and a static mission status, and they only mark the
 * cache as needing a rebuild. The rebuild waits for the next ResetCacheTick event, which the
 * constructor subscribes to, so several changes within one tick cost a single rebuild. On that
 * tick the perk is added, replaced or removed through the perk service, depending on whether a
 * perk already exists and whether any providers remain.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Messengers
{
	public class VoidwalkerObserver : BaseEntity, IMissionEventConsumer<ResetCacheTickEventArgs>
	{
		private const string VoidwalkerStatusCode = "status_plugin_bastion_voidwalker";

		public string PerkCode => _perkTemplate.Code;

		private readonly IGameDataManager _gameDataManager;
		private readonly StatusObserver _statusObserver;

		private readonly HashSet<IVoidwalkerProvider> _providers =
			new HashSet<IVoidwalkerProvider>(new EntityEqualityComparer<IVoidwalkerProvider>());

		private readonly IPerkService _perkService;
		private readonly PerkTemplateModel _perkTemplate;

		private bool _cacheResetRequired;

		private Perk _currentPerk;

		public VoidwalkerObserver(MissionMessenger missionMessenger, IGameDataManager gameDataManager,
			StatusObserver statusObserver, IPerkService perkService)
		{
			_gameDataManager = gameDataManager;
			_statusObserver = statusObserver;
			_perkService = perkService;
			_perkTemplate = gameDataManager.PerkTemplates.GetItem("perk_template_bastion_voidwalker");
			missionMessenger.Register(MissionEvent.ResetCacheTick, this);
		}

		public void Register(IVoidwalkerProvider provider)
		{
			if (_providers.Add(provider))
			{
				// Each newly added provider adds one to the status and each successful Remove
				// takes one away, so the two calls stay paired with set membership.
				_statusObserver.AddStaticStatus(VoidwalkerStatusCode, 1, null);
				_cacheResetRequired = true;
			}
		}

		public void RequestCacheReset()
		{
			_cacheResetRequired = true;
		}

		public void Remove(IVoidwalkerProvider provider)
		{
			if (_providers.Remove(provider))
			{
				_statusObserver.RemoveMissionStatus(VoidwalkerStatusCode, 1);
				_cacheResetRequired = true;
			}
		}

		public void Consume(ResetCacheTickEventArgs eventArgs)
		{
			if (!_cacheResetRequired) return;

			// With no providers left the current perk is removed here and no combined perk is built.
			if (_providers.Count == 0)
			{
				if (_currentPerk != null)
					_perkService.RemoveMissionPerk(_currentPerk);
				_currentPerk = null;
				_cacheResetRequired = false;
				return;
			}

			// The pooled list goes back to the pool when the using block ends, so each rebuild
			// collects its combination input without allocating a new list.
			using (ListPool<Tuple<IEntityToCombine, float>>.Get(out var entitiesToCombine))
			{
				foreach (var provider in _providers)
					entitiesToCombine.Add(new Tuple<IEntityToCombine, float>(provider.EntityToCombine,
						provider.Percentage));

				var perk = PerkHelper.GetCombinedAttributesPerk(entitiesToCombine, _perkTemplate, _gameDataManager);
				// The first build adds the perk; later builds hand the service the previous perk
				// to replace, so _currentPerk always points at the one last given to the service.
				if (_currentPerk == null)
					_perkService.AddMissionPerk(perk);
				else
					_perkService.ReplaceMissionPerk(_currentPerk, perk);

				_currentPerk = perk;
			}

			_cacheResetRequired = false;
		}
	}
}

/*
 * Holds the campaign-wide services as static state. Start builds them once from the global scope's
 * storage, game data and progress services, validates any stored campaign save, and publishes the
 * messenger and services through the static properties. End clears the active flag and the
 * campaign-owned references so a later Start rebuilds them.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Environments
{
	public static class CampaignScope
	{
		public static bool IsActive { get; private set; }

		public static bool ValidationSuccess { get; private set; }
		public static CampaignMessenger CampaignMessenger { get; private set; }
		public static CampaignService CampaignService { get; private set; }
		public static ShopService ShopService { get; private set; }
		public static ProgressPointsService ProgressPointsService { get; private set; }

		public static void Start()
		{
			// Repeated Start calls are ignored while active, so the existing services are kept.
			if (IsActive)
			{
				return;
			}
			IsActive = true;

			var localStorage = GlobalScope.LocalStorage;
			var gameDataManager = GlobalScope.GameDataManager;
			// The result is only recorded; construction below proceeds whether validation passed
			// or not.
			ValidationSuccess = ValidateCampaignData(localStorage, gameDataManager);

			var fractionService = GlobalScope.FractionService;
			var progressPointsService = GlobalScope.ProgressPointsService;
			var storyProgressService = GlobalScope.StoryProgressService;
			var artifactCardsProgressService = GlobalScope.ArtifactCardsProgressService;
			var orxCardsProgressService = GlobalScope.OrxCardsProgressService;
			var fractionCardsProgressService = GlobalScope.FractionCardsProgressService;
			var adviserCardsProgressService = GlobalScope.AdviserCardsProgressService;
			var campaignMessenger = new CampaignMessenger();
			var campaignInGameEventService = new CampaignInGameEventService(gameDataManager, campaignMessenger);
			var campaignService = new CampaignService(localStorage, gameDataManager, campaignMessenger, fractionService, storyProgressService, artifactCardsProgressService, orxCardsProgressService, fractionCardsProgressService, GlobalScope.DateEvent, adviserCardsProgressService);
			var shopService = new ShopService(gameDataManager, localStorage, campaignService);

			// The in-game event service is started before the properties are set and is not kept
			// in any property.
			campaignInGameEventService.Start();
			CampaignMessenger = campaignMessenger;
			CampaignService = campaignService;
			ShopService = shopService;
			ProgressPointsService = progressPointsService;
		}

		static bool ValidateCampaignData(Utils.ILocalStorage localStorage, GameData.IGameDataManager gameDataManager)
		{
			var campaignSaveModel = localStorage.Load<SaveData.Models.ContentVersion10.CampaignSaveModelv10>(GameData.Enums.SaveModelCode.CampaignSaveModel);
			// A missing save counts as valid, since there is nothing to check yet.
			var validationSuccess = campaignSaveModel == null || campaignSaveModel.ValidateData(gameDataManager);
			if (!validationSuccess)
			{
				Utils.UnityConsole.LogError("CampaignScope: ValidateCampaignData: Campaign Data is INVALID!");
			}
			return validationSuccess;
		}

		public static void ResetCampaignSave()
		{
			GlobalScope.LocalStorage.Clear(GameData.Enums.SaveModelCode.CampaignSaveModel);
		}

		/// <summary>
		/// ProgressPointsService and ValidationSuccess keep their last values after End.
		/// </summary>
		public static void End()
		{
			IsActive = false;
			CampaignMessenger = null;
			CampaignService = null;
			ShopService = null;
		}
	}
}

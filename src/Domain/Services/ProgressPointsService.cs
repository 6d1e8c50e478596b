/*
 * Keeps a saved total of progress points, loaded on construction. Each positive addition saves the
 * new total, raises OnProgressPointsAdded and then tries to unseal fraction cards.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;

namespace Orx.Core.Domain.Services
{
	public class ProgressPointsService
	{
		private readonly ILocalStorage _localStorage;
		private readonly IFractionCardsProgressService _fractionCardsProgressService;
		public int ProgressPointsCount { get; private set; }

		public event System.EventHandler<ProgressPointsAddedEventArgs> OnProgressPointsAdded;
		
		public ProgressPointsService(ILocalStorage localStorage, IFractionCardsProgressService fractionCardsProgressService)
		{
			_localStorage = localStorage;
			_fractionCardsProgressService = fractionCardsProgressService;
			LoadLocalData();
		}
		
		public bool TryAddProgressPoints(int pointsToAdd, string fractionCode, int fractionIndexOfNextCardUnlockRareType, out UnsealFractionCardResult unsealFractionCardResult)
		{
			// A zero or negative amount changes nothing and returns false with a null result.
			if (pointsToAdd > 0)
			{
				ProgressPointsCount += pointsToAdd;

				_localStorage.Save(SaveModelCode.ProgressPointsSaveModel, GetProgressPointsSaveModel());
				OnProgressPointsAdded?.Invoke(this, new ProgressPointsAddedEventArgs(pointsToAdd, fractionCode));

				// Returns true only when cards were unsealed; the points stay saved and the event
				// stays raised even when this is false.
				if (_fractionCardsProgressService.TryUnsealRandomFractionCards(fractionCode, pointsToAdd,
					    fractionIndexOfNextCardUnlockRareType, out unsealFractionCardResult))
				{
					return true;
				}
			}

			unsealFractionCardResult = null;
			return false;
		}

		private void LoadLocalData()
		{
			var progressPointsSaveModel = _localStorage.Load<ProgressPointsSaveModel>(SaveModelCode.ProgressPointsSaveModel);
			// With no saved model, the total starts at zero.
			ProgressPointsCount = progressPointsSaveModel?.ProgressPoints ?? 0;
		}

		private ProgressPointsSaveModel GetProgressPointsSaveModel()
		{
			return new ProgressPointsSaveModel(ProgressPointsCount);
		}
	}
}

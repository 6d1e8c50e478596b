/*
 * Pairs a movable camp with a candidate point and its gold price, so callers can check
 * affordability against current gold.
 */
namespace Orx.Core.Domain.Camps
{
	using Core.Common;

	public class CampMoveLocation
	{
		public IMovableCamp Camp { get; }
		public Point Location { get; }

		private readonly int _movePrice;

		public CampMoveLocation(IMovableCamp camp, Point location, int movePrice)
		{
			Location = location;
			_movePrice = movePrice;
			Camp = camp;
		}

		/// <summary>
		/// A price equal to the available gold still counts as affordable.
		/// </summary>
		public bool CanMove(int currentGold)
		{
			return _movePrice <= currentGold;
		}
	}
}

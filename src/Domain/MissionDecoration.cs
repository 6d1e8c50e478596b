/*
 * Immutable description of a mission decoration: its image names, appearance percentage, and
 * whether it belongs to the biome.
 */
namespace Orx.Core.Domain {
	public class MissionDecoration {
		public string[] Images { get; }
		public int AppearPercent { get; }
		public bool IsBiomeDecoration { get; }

		public MissionDecoration(string[] images, int appearPercent, bool isBiomeDecoration) {
			Images = images;
			AppearPercent = appearPercent;
			IsBiomeDecoration = isBiomeDecoration;
		}
	}
}

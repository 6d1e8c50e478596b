/*
 * Event payload wrapping a single Wave, fixed at construction.
 */
namespace Orx.Core.Domain.InGameEventParameters
{
    public class WaveInGameEventParameters: IInGameEventParameters
    {
        public Wave Wave { get; }

        public WaveInGameEventParameters(Wave wave)
        {
            this.Wave = wave;
        }
    }
}

namespace Orx.Core.Domain.EventArguments
{
    /// <summary>
    /// Вызывается, когда отряд был создан
    /// </summary>
    public class WavePartSpawnedEventArgs
    {
        public WavePart WavePart { get; }

        public WavePartSpawnedEventArgs(WavePart wavePart)
        {
            WavePart = wavePart;
        }
    }
}

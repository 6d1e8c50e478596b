/*
 * Plain payload naming the code of a removed artifact; it implements no messenger event interface.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class ArtifactRemovedEventArgs
    {
        public string ArtifactCode { get; }

        public ArtifactRemovedEventArgs(string artifactCode)
        {
            ArtifactCode = artifactCode;
        }
    }
}

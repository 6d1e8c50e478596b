/*
 * Serializable progress records for several card and event collections, each holding sets of
 * string codes: a revealed set and, in every class except story progress, an unsealed set. Each
 * class has a parameterless constructor for deserializers and a second one that stores the given
 * sets by reference, without copying them, so later changes to the caller's sets show up in the
 * model. HashSet keeps any code at most once, and it preserves no order.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain;
using Orx.Core.Domain.Answers;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class AdvisersCardsProgressSaveModel : IUnsealProgressSaveModel, IRevealProgressSaveModel
    {
        public HashSet<string> RevealedCodes { get; set; }
        public HashSet<string> UnsealedCodes { get; set; }

        /// <summary>
        /// Leaves both sets null; readers must handle null until a deserializer or the caller
        /// assigns them.
        /// </summary>
        public AdvisersCardsProgressSaveModel()
        {
        }

        public AdvisersCardsProgressSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            RevealedCodes = revealedCodes;
            UnsealedCodes = unsealedCodes;
        }
    }

    [Serializable]
    public class ArtifactCardsProgressSaveModel : IUnsealProgressSaveModel, IRevealProgressSaveModel
    {
        public HashSet<string> RevealedCodes { get; set; }
        public HashSet<string> UnsealedCodes { get; set; }

        public ArtifactCardsProgressSaveModel()
        {
        }

        public ArtifactCardsProgressSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            RevealedCodes = revealedCodes;
            UnsealedCodes = unsealedCodes;
        }
    }

    [Serializable]
    public class FractionCardsProgressSaveModel : IUnsealProgressSaveModel, IRevealProgressSaveModel
    {
        public HashSet<string> RevealedCodes { get; set; }
        public HashSet<string> UnsealedCodes { get; set; }

        public FractionCardsProgressSaveModel()
        {
        }

        public FractionCardsProgressSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            RevealedCodes = revealedCodes;
            UnsealedCodes = unsealedCodes;
        }
    }

    [Serializable]
    public class OrxCardsProgressSaveModel : IUnsealProgressSaveModel, IRevealProgressSaveModel
    {
        public HashSet<string> RevealedCodes { get; set; }
        public HashSet<string> UnsealedCodes { get; set; }

        public OrxCardsProgressSaveModel()
        {
        }

        public OrxCardsProgressSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            RevealedCodes = revealedCodes;
            UnsealedCodes = unsealedCodes;
        }
    }

    /// <summary>
    /// Implements only the reveal interface, so story progress has no unsealed set.
    /// </summary>
    [Serializable]
    public class StoryProgressSaveModel : IRevealProgressSaveModel
    {
        public HashSet<string> RevealedCodes { get; set; }

        public StoryProgressSaveModel()
        {
        }

        public StoryProgressSaveModel(HashSet<string> revealedCodes)
        {
            RevealedCodes = revealedCodes;
        }
    }

    [Serializable]
    public class TutorialEventsProgressSaveModel : IUnsealProgressSaveModel, IRevealProgressSaveModel
    {
        public HashSet<string> RevealedCodes { get; set; }
        public HashSet<string> UnsealedCodes { get; set; }

        public TutorialEventsProgressSaveModel()
        {
        }

        public TutorialEventsProgressSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            RevealedCodes = revealedCodes;
            UnsealedCodes = unsealedCodes;
        }
    }
}

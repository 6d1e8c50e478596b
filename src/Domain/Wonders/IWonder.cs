/*
 * Holds the base wonder data: translated title and description, type, bounty, and an optional
 * participant cap. Participants are kept in a HashSet, so each boreal unit appears at most once.
 * The contract is readable through Contract and replaceable only through SetContract.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Wonders
{
    public interface IWonder : IEntityWithLocation
    {
        string TitleTranslation { get; }
        
        string DescriptionTranslation { get; }
        
        WonderType Type { get; }
        
        int Bounty { get; }
        
        int? ParticipantsLimit { get; }
        
        HashSet<IBorealUnit> Participants { get; }
        
        IContract Contract { get; }
        
        void SetContract(IContract contract);
    }
}

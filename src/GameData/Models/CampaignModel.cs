using System;

namespace Orx.Core.GameData.Models
{
  /// <summary>
  /// Campaign flow: start deck, question sets for each stage, and the ordered acts.
  /// </summary>
  [Serializable]
  public class CampaignModel
  {
    public string Code { get; set; }

    /// <summary>
    /// Start Loadout: Перед всеми диалоговыми сценками в гринхелле игрок собирает начальный луадаут
    /// </summary>
    public string StartDeckCode { get; set; }
    
    /// <summary>
    /// Pre Campaign Question - Перед тем как отправиться в кампанию (сразу после собранного начального луадаута)
    /// </summary>
    public string[] PreCampaignQuestions { get; set; }
    
    /// <summary>
    /// Pre Mission Question - Перед любой миссией
    /// </summary>
    public string[] PreMissionQuestions { get; set; }
    
    /// <summary>
    /// Post Common Mission Question - После любой не бос миссии
    /// </summary>
    public string[] PostCommonMissionQuestions { get; set; }
    
    /// <summary>
    /// Post Boss Mission Question - После бос миссии
    /// </summary>
    public string[] PostBossMissionQuestions { get; set; }
    
    /// <summary>
    /// Полный список актов и миссий
    /// </summary>
    public CampaignActModel[] Acts { get; set; }
  }
}

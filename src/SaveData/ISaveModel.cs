namespace Orx.Core.SaveData
{
    /// <summary>
    /// A model the local storage saves and loads under a SaveModelCode.
    /// </summary>
    public interface ISaveModel
    {
    }
}

namespace Orx.Core.Environments.Enums
{
    public enum ApplicationEnvironmentType
    {
        Undefined = 0,
        Debug,
        Develop,
        Preview,
        Beta,
        Production
    }
}

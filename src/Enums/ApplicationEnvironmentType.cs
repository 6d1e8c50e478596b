namespace Enums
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

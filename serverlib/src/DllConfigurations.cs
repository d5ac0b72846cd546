/*
 * Build configurations, numbered implicitly from 0 as Demo, Standard and ASP.
 */
namespace serverlib
{
    public enum DllConfigurations
    {
        Demo,
        Standard,
        ASP
    }
}

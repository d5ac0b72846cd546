/*
 * Three run modes; None is first, so it is the default value 0.
 */
namespace CreateDB
{
    public enum RunModes
    {
        None,
        Create,
        Upgrade
    }
}

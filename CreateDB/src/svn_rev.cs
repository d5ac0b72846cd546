using System.Reflection;

[assembly: AssemblyCompany("Northwind Labs")]
[assembly: AssemblyProduct("CreateDB")]
[assembly: AssemblyTrademark("Northwind Labs (tm)")]
[assembly: AssemblyCopyright("Copyright © Northwind Labs 2012")]
[assembly: AssemblyInformationalVersion("210")]

namespace CreateDB
{
    /// <summary>
    /// Build information baked in at compile time; SVNINFO holds the same values.
    /// </summary>
    public class svn_rev
    {
        public const string SVN_REV = "214";
        public const string BUILD_TIME = "12/11/2013 4:20:46 PM";
        public const string BUILD_MACHINE = "BUILD";
        public const int REVNUM = 214;
    }
}

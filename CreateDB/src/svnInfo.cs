/*
 * Compile-time build constants: the build time, the build machine, and the revision number as both
 * text and Int32.
 */
using System;
using System.Windows.Forms;

namespace CreateDB
{
    public class SVNINFO
    {
        public const string BuildTime = "12/11/2013 4:20:46 PM";
        public const string BuildMachine = "BUILD";
        public const string RevisionString = "214";
        public const Int32 RevisionNumber = 214;

        public const string RevisionNumberString = "214";
    }
}

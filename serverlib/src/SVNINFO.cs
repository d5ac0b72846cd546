/*
 * Holds build constants, including the revision both as a string and as an integer.
 */
namespace serverlib
{ public class SVNINFO{

     public const string BuildTime = "10/5/2017 8:00:21 PM";
    public const string BuildMachine = "BUILD2";
    public const string RevisionString = "1224";
    public const int RevisionNumber = 1224;
    public const string RevisionNumberString = "1224";
  }
}

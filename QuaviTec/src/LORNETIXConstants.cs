namespace QuaviTec
{
    /// <summary>
    /// Parts of the data structure version 4.0.0.
    /// </summary>
    internal static class LORNETIXConstants
    {
        public const int MAJ_VERSION_4 = 4;
        public const int MIN_VERSION_0 = 0;
        public const int REV_0 = 0;
    }
}

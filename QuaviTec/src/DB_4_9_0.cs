/*
 * Adds no actions; Run only calls PerformUpdate on the empty inherited list.
 */
namespace QuaviTec
{
    class DB_4_9_0 : KWSDBStructUpgradeBase
    {
        public DB_4_9_0()
            : base(4, 9, 0)
        {
        }

        public bool Run()
        {
            return PerformUpdate();
        }
    }
}

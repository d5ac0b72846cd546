/*
 * Upgrade step to 4.7.1 that queues no actions before PerformUpdate.
 */
namespace QuaviTec
{
    class DB_4_7_1 : KWSDBStructUpgradeBase
    {
        public DB_4_7_1()
            : base(4, 7, 1)
        {
        }

        public bool Run()
        {
            return PerformUpdate();
        }
    }
}

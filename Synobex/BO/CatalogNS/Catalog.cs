namespace Synobex.BO.CatalogNS
{
    /// <summary>
    /// A catalog of a site (table tCat), as Catalogs lists it.
    /// </summary>
    public class Catalog
    {
        public long CatalogID { get; internal set; }
    }
}

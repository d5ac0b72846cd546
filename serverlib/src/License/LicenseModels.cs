namespace serverlib.License
{
    /// <summary>
    /// Stored as lic_model_num in tbl_conf; CreateDB seeds 0.
    /// </summary>
    public enum LicenseModels
    {
        Standard = 0,
        ASP
    }
}

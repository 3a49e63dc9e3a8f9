namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// The kind of organization a database holds.
    /// </summary>
    public enum OrgType : int
    {
        /// <summary>
        /// The values are explicit, so reordering the members does not change their numbers.
        /// </summary>
        SYSTEM = 0,
        COMPANY = 1,
        UNKNOWN = 2,
    }
}

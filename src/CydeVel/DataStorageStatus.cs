namespace CydeVel
{
    /// <summary>
    /// The state of the three install record stores as Secure reads them.
    /// </summary>
    public enum DataStorageStatus
    {
        Ok,
        Broken,
        Empty
    }
}

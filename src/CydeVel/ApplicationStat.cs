namespace CydeVel
{
    /// <summary>
    /// The registration state that Secure sets; NotRegistered is the default until Algorithm runs.
    /// </summary>
    public enum ApplicationStat
    {
        NotRegistered,
        Registered
    }
}

namespace N1_Updater
{
    /// <summary>
    /// The service environment of a saved connection; it chooses the auth and API hosts in C_DbSetup.Host.
    /// </summary>
    public enum n1Environment
    {
        Production,
        UAT,
        Other
    }
}

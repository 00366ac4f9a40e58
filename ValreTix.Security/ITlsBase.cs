namespace ValreTix.Security
{
    /// <summary>
    /// Certificate checks shared by the TLS clients and servers.
    /// </summary>
    public interface ITlsBase
    {
        bool CheckCRL { get; set; }
        bool CheckHostName { get; set; }
    }
}

/*
 * Single-value enum of providers a TLS client's HttpProvider can report.
 */
namespace ValreTix.Security.Enums
{
    public enum HttpProvider
    {
        SolmeRa
    }
}

using System.IO;
using ValreTix.Security.Enums;
using ValreTix.Security.EventArguments;

namespace ValreTix.Security
{
    /// <summary>
    /// A client that opens a stream to a server, secured or plain.
    /// </summary>
    public interface ITlsClientSecurity
    {
        HttpProvider? HttpProvider { get; }
        Stream TlsStream(string Address, Stream OuterStream);
        Stream OpenStream(string Address, int Port);
        void ModifyCredentials(ModifyCredentialArgs args);
        void ModifyBindings(ModifyBindingsArgs args);
    }
}

/*
 * Handler type for a server's OnConnect event, taking OnConnectArgs.
 */
using ValreTix.Security.EventArguments;

namespace ValreTix.Security.Delegates
{
    public delegate void OnConnectDelegate(OnConnectArgs args);
}

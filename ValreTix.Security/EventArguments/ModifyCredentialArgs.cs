/*
 * Empty event arguments for a TLS client's ModifyCredentials; no data.
 */
using System;

namespace ValreTix.Security.EventArguments
{
    public class ModifyCredentialArgs : EventArgs
    {
    }
}

/*
 * Empty event arguments for a TLS client's ModifyBindings; no data.
 */
using System;

namespace ValreTix.Security.EventArguments
{
    public class ModifyBindingsArgs : EventArgs
    {
    }
}

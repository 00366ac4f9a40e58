// Stand-in for Wintellect PowerCollections. SelraBexForm.MouseMove.cs imports the bare namespace
// "PowerCollections" but uses no type from it; this empty type exists only so that the using
// line resolves.
namespace PowerCollections
{
    internal static class NamespacePlaceholder
    {
    }
}

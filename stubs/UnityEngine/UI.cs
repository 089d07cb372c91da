// Stand-in for the UnityEngine.UI namespace, which BaseScene names but does not use.
namespace UnityEngine.UI
{
    /// <summary>
    /// Nothing of Unity's own UI is used; this type only lets "using UnityEngine.UI;" resolve.
    /// </summary>
    public static class UINamespace
    {
    }
}

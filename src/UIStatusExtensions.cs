using UnityEngine;

/// <summary>
/// UIStatus.SetStatus in extension form (go.SetStatus(index, ignoreTransition)); a MonoBehaviour cannot
/// declare extension methods itself.
/// </summary>
public static class UIStatusExtensions
{
    public static void SetStatus(this GameObject root, int status, bool ignoreTransition = false)
    {
        UIStatus.SetStatus(root, status, ignoreTransition);
    }
}

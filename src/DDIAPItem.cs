using UnityEngine;

/// <summary>
/// One purchase reported by the store, as restoreDidFinished hands them over.
/// </summary>
public class DDIAPItem {
}

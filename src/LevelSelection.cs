using UnityEngine;

/// <summary>
/// What mobileIntegration reads of the level selection, which is not in this code: the lite game
/// unless it says otherwise, and the store links.
/// </summary>
[System.Serializable]
public class LevelSelection : MonoBehaviour
{
    public static bool isLite = true;

    // This code knows one store link only, so the lite and the full game share it.
    public static string market_url_full = mobileIntegration.MARKET_URL;
    public static string market_url_lite = mobileIntegration.MARKET_URL;
}

using UnityEngine;

/// <summary>
/// Privacy consent kept on this device.
/// </summary>
public static class GDPRService
{
    public static bool GetPrivacyAccepted()
    {
        return PlayerPrefs.GetInt(PlayerData.HAS_ACCEPTED_PRIVACY, 0) == 1;
    }
}

/*
 * Gives the app a user ID that persists across runs, plus an Android advertising ID. Awake reads
 * the ID from PlayerPrefs. On first run it builds one from the Android device ID, or from a new
 * GUID if none comes back, hashes it with MD5 and stores it, so GetUserID returns the same value
 * on later runs. GetIDFA queries the advertising ID service through JNI on every call.
 */
using System;
using Assets.Scripts.Framework.Util;
using UnityEngine;

namespace Assets.Scripts.Framework.Services.UserService
{
    public class UserProvider : Provider, User
    {
        private const string USERSERVICE_USERID_KEY = "userService_UserId";
        private string userId;

        public UserProvider()
        {
        }

        public void Awake()
        {
            // A missing key yields the empty default, which marks a first run; the new ID is saved
            // so later launches skip generation.
            userId = PlayerPrefs.GetString(USERSERVICE_USERID_KEY, string.Empty);
            if (userId == string.Empty)
            {
                userId = GenerateUserId();
                PlayerPrefs.SetString(USERSERVICE_USERID_KEY, userId);
            }
            Debug.Log(">>>>>> USER ID " + userId);
        }

        public void Start()
        {
        }

        public void Destroy()
        {
        }

        public string GetUserID()
        {
            return userId;
        }


        public string GetIDFA()
        {
            return GetAndroidIDFA();
        }

        private string GetiOSIDFA()
        {
            return string.Empty;
        }

        private string GetAndroidIDFA()
        {
            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaClass client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
                AndroidJavaObject adInfo = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);

                string advertisingId = adInfo.Call<string>("getId").ToString();
                bool limitAdTracking = adInfo.Call<bool>("isLimitAdTrackingEnabled");

                // The advertising ID is returned only when the user has not limited ad tracking;
                // when tracking is limited, or a Java call throws, the result is empty.
                if (!limitAdTracking)
                {
                    return advertisingId;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("[UserProvider] Error getting Android IDFA: " + e.Message);
                return string.Empty;
            }
            return string.Empty;
        }

        private string GenerateUserId()
        {
            string deviceId = null;
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass utilities = new AndroidJavaClass("com.brataren.utilitylibrary.Utilities");
            deviceId = utilities.CallStatic<string>("GetAndroidID", currentActivity);
            if (deviceId == null || deviceId == string.Empty)
                deviceId = Guid.NewGuid().ToString();
            // The MD5 hash of the device ID or GUID is stored, never the raw value.
            return MD5Tool.CalculateMD5Hash(deviceId);
        }
    }
}

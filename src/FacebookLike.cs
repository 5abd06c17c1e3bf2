/*
 * Opens a social page link. On Android it opens the app link if the given package is installed and
 * the page link if not; in the Windows editor it opens the page link; elsewhere it does nothing.
 */
using UnityEngine;
using AlneZo;
using UnityEngine.SceneManagement;

public class FacebookLike : MonoBehaviour {

	public FacebookLike () {
	
	}
	
	public void FaceookButton( )
	{
		if (Application.platform == RuntimePlatform.Android)
		{
            if (checkPackageAppIsPresent("com.facebook.katana"))
            {
                Application.OpenURL(PlayerManagment.FbAppAndroidId);
            }
            else
            {
                Application.OpenURL(PlayerManagment.FacebookPageLink); 
            }
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			Application.OpenURL(PlayerManagment.FacebookPageLink); 
		}
		else
		{
			
		}
	}

    /// <summary>
    /// Asks the Android package manager through JNI for all installed packages and returns true on
    /// the first one whose name matches exactly. Other platforms always get false.
    /// </summary>
    private bool checkPackageAppIsPresent(string package)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
            int count = appList.Call<int>("size");
            for (int i = 0; i < count; i++)
            {
                AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
                string packageNew = appInfo.Get<string>("packageName");
                if (packageNew.CompareTo(package) == 0)
                {
                    return true;
                }
            }
        }
        return false;

    }

	public void ButtonClickSound()
	{
		// No sound plays when no SoundManager exists.
		if (SoundManager.Instance == null)
		{
			return;
		}
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.buttonSound,true,1f);
	}
}

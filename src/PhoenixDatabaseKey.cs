/// <summary>
/// Each member's name is the PlayerPrefs key DatabaseScript stores under.
/// </summary>
public class PhoenixDatabaseKey
{
	public enum DatabaseKey
	{
		KRateUsVersion,
		KPhoenixAdsBlockTime,
		KIsAdsShow,
		KAppInstalledTime
	}
}

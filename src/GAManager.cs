using GameAnalyticsSDK;

/// <summary>
/// Analytics: hands design events on to GameAnalytics.
/// </summary>
public class GAManager : SingeltonBase<GAManager>
{
	public void LogDesignEvent(string eventName)
	{
		GameAnalytics.NewDesignEvent(eventName);
	}
}

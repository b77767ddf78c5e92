using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Analytics of a finished game, through the Facebook SDK.
/// </summary>
public static class FacebookEvents
{
    /// <summary>
    /// Logs the standard "achieved level" app event with the difficulty as its level and the pages collected.
    /// </summary>
    public static void LogAchievedLevelEvent(int difficulty, int pages)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[AppEventParameterName.Level] = difficulty;
        parameters["pages"] = pages;
        FB.LogAppEvent(AppEventName.AchievedLevel, null, parameters);
    }
}

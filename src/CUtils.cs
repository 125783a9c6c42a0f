/*
 * Static helpers shared by the game: scene loads that remember the scene they left, file and
 * Resources text reads, delayed and animated coroutines, action cooldowns kept as wall clock
 * seconds, and the hint and star counts kept in CPlayerPrefs. The coroutines must be run by a
 * MonoBehaviour. The cooldown and hint helpers store long values through CPlayerPrefs.GetLong and
 * SetLong.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;

public static class CUtils
{
    /// <summary>
    /// Only LoadLevel sets this, so it stays null until the first LoadLevel call and does not
    /// change on loads made through SceneManager directly.
    /// </summary>
    static string previousScene;

    public static void LoadLevel(int sceneIndex)
    {
        previousScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(sceneIndex);
    }

    public static void LoadLevel(string sceneName)
    {
        previousScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(sceneName);
    }

    public static string GetPreviousScene()
    {
        return previousScene;
    }

    // path is relative to persistentDataPath; null when the file is missing.
    public static string ReadTextFileFromAbsolutePath(string path)
    {
        string fullPath = Path.Combine(Application.persistentDataPath, path);
        return File.Exists(fullPath) ? File.ReadAllText(fullPath) : null;
    }

    // The text of a Resources text asset, path without extension; null when missing.
    public static string ReadFileContent(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        return asset == null ? null : asset.text;
    }

    public static void RunLater(Action action, float delay)
    {
        Timer.Schedule(Timer.Runner, delay, action);
    }

    // Fades the object's Image or Text out over time, then shows the hint count in text.
    public static IEnumerator RunFadeOut(GameObject obj, float time, Text text)
    {
        Graphic graphic = obj.GetComponent<Graphic>();
        if (graphic != null)
        {
            Color color = graphic.color;
            float alpha = color.a;
            // Alpha falls linearly from its start value; with time 0.5 and alpha 1, a frame at t
            // 0.25 sets 0.5.
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                color.a = alpha * (1 - t / time);
                graphic.color = color;
                yield return null;
            }
            // The loop stops before t reaches time, so this sets alpha to exactly 0. With time 0
            // or less the loop is skipped and only this runs.
            color.a = 0;
            graphic.color = color;
        }
        else
        {
            yield return new WaitForSeconds(time);
        }

        if (text != null)
        {
            updateHintCount(text);
        }
    }

    // After delay, shows the object (show) or hides it, scaling it up from zero or down to zero over time.
    public static IEnumerator RunPopWithDelay(GameObject obj, float delay, bool show, float time)
    {
        // The current scale is kept as the end value, so a show grows from zero to it and a hide
        // shrinks from it toward zero.
        Vector3 scale = obj.transform.localScale;
        if (show)
        {
            obj.transform.localScale = Vector3.zero;
        }
        yield return new WaitForSeconds(delay);
        // The object is active during the animation even for a hide; after the scale is restored,
        // the final SetActive(show) hides it.
        obj.SetActive(true);
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            float k = t / time;
            obj.transform.localScale = scale * (show ? k : 1 - k);
            yield return null;
        }
        obj.transform.localScale = scale;
        obj.SetActive(show);
    }

    public static IEnumerator ActiveGameObject(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(true);
    }

    public static IEnumerator RunWithDelayLadder(float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    // Signs in first when needed; a failed sign-in shows nothing.
    public static IEnumerator RunWithDelayArchivement(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate(success => {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
            });
        }
    }

    public static IEnumerator RunWithDelayRateGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        Application.OpenURL(CommonConst.ANDROID_LINK);
    }

    public static void CheckAndShowRewardAds()
    {
        if (AdmobController.instance.rewardVideoReadyToPlay)
        {
            AdmobController.instance.ShowRewardVideo();
        }
    }

    // Action times are wall clock seconds, so waits last across restarts.
    public static bool IsActionAvailable(string action, int seconds)
    {
        // An action that was never stamped reads 0, so it counts as available. After SetActionTime
        // it needs that many seconds of wall clock time: stamped at 1000 with 60, it is free from
        // 1060.
        return GetCurrentTime() - GetActionTime(action) >= seconds;
    }

    public static void SetActionTime(string action)
    {
        CPlayerPrefs.SetLong(action + "_time", GetCurrentTime());
    }

    public static long GetActionTime(string action)
    {
        return CPlayerPrefs.GetLong(action + "_time", 0);
    }

    public static long GetCurrentTime()
    {
        // Whole seconds since the Unix epoch in UTC, truncated toward zero.
        return (long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;
    }

    public static void AddPlayerHintCount(long count)
    {
        // Reads, adds and writes back, so a negative count lowers the stored total.
        CPlayerPrefs.SetLong("playerHintCount", CPlayerPrefs.GetLong("playerHintCount", 0) + count);
    }

    public static void updateHintCount(Text text)
    {
        // Shows the stored count, or 0 when none was stored.
        text.text = CPlayerPrefs.GetLong("playerHintCount", 0) + "";
    }

    public static void SetStarCount(int count)
    {
        CPlayerPrefs.SetInt("starCount", count);
    }

    public static int GetStarCount(int defaultValue)
    {
        return CPlayerPrefs.GetInt("starCount", defaultValue);
    }
}

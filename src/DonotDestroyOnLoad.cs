/*
 * Keeps a single object alive across scene loads and uses app lifecycle events to manage Android
 * notifications about the free reward. Regaining focus cancels all pending notifications. Pausing
 * or quitting cancels them and schedules one new notification, timed from when the free reward was
 * last taken.
 */
using UnityEngine;

public class DonotDestroyOnLoad : MonoBehaviour
{
    public static DonotDestroyOnLoad instance;

    // Use this for initialization
    void Awake()
    {
        // The first instance claims the static slot. A later copy destroys its game object, but
        // because Destroy is deferred, DontDestroyOnLoad below is still called on that copy.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    public void CancelAll()
    {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }

    void OnApplicationQuit()
    {
        sendNextFreeRewardNotification();
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            CancelAll();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            //Notification Schedule!
            sendNextFreeRewardNotification();
        }
    }

    /// <summary>
    /// Locks on the instance so that pause and quit calls overlapping each other run this method
    /// one at a time.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

    void sendNextFreeRewardNotification()
    {
        CancelAll();

        // Seconds left until the reward period ends. For example, a period of 3600 and a last
        // claim 1000 s ago give 2600, and the 10 added below makes 2610.
        double nextTime = CommonConst.FREE_REWARD_PERIOD - (CUtils.GetCurrentTime() - CUtils.GetActionTime("free_reward"));
        nextTime += 10;
        if(nextTime > 0)
        {
            Assets.SimpleAndroidNotifications.NotificationManager.Send(
                   System.TimeSpan.FromSeconds(nextTime),
                   "무료힌트 도착",
                   "무료힌트 받아가라냥~",
                   new Color(1, 0.3f, 0.15f),
                   Assets.SimpleAndroidNotifications.NotificationIcon.Bell);          
        }
        else if(nextTime <= 0)
        {
            // The reward is already due, so the reminder fires after the fixed FREE_REWARD_REMIND
            // delay instead.
            Assets.SimpleAndroidNotifications.NotificationManager.Send(
                   System.TimeSpan.FromSeconds(CommonConst.FREE_REWARD_REMIND),
                   "무료힌트 누적 알림",
                   "무료힌트를 깜빡했다냥~ ",
                   new Color(1, 0.3f, 0.15f),
                   Assets.SimpleAndroidNotifications.NotificationIcon.Bell);

        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the components the game's code uses. Nothing is drawn or heard:
// each keeps the state that the code sets, and AudioSource keeps the clips it would have played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string lastTrigger;
        /// <summary>
        /// Only remembers the name. Unity sets the trigger parameter, which the state machine
        /// consumes on a transition.
        /// </summary>
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that is not looped. In Unity, it turns
        /// false once such a clip ends.
        /// </summary>
        public void Play() { if (clip != null) played.Add(clip); isPlaying = clip != null; }
        /// <summary>
        /// volumeScale is ignored here, whereas Unity scales the one shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { if (oneShot != null) played.Add(oneShot); }
        public void Stop() => isPlaying = false;
    }

    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName => "Local";
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        /// <summary>Unity's own local platform, until a plug-in makes itself Active: its user signs in, it holds no achievements.</summary>
        class LocalPlatform : SocialPlatforms.ISocialPlatform
        {
            public SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
            public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
            public void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) => callback(new SocialPlatforms.IAchievement[0]);
            public void LoadAchievementDescriptions(Action<SocialPlatforms.IAchievementDescription[]> callback) => callback(new SocialPlatforms.IAchievementDescription[0]);
            public void ShowAchievementsUI() => Debug.Log("Achievements: none");
            public void ShowLeaderboardUI() => Debug.Log("Leaderboard: none");
        }

        static SocialPlatforms.ISocialPlatform active;
        public static SocialPlatforms.ISocialPlatform Active { get { return active ?? (active = new LocalPlatform()); } set { active = value; } }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void LoadAchievementDescriptions(Action<SocialPlatforms.IAchievementDescription[]> callback) => Active.LoadAchievementDescriptions(callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }
    public interface IAchievementDescription
    {
        string id { get; }
        string title { get; }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("VideoPlayer.Play: " + name); }
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public Vector2 velocity;
        /// <summary>
        /// A plain field here, so setting it moves no content. Unity positions the content from it
        /// and reads it back from where the content is.
        /// </summary>
        public float horizontalNormalizedPosition;
    }

    public class Dropdown : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position, pressPosition, delta;
    }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

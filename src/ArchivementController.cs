/*
 * Drives platform achievement reporting from progress counters kept in CPlayerPrefs. Once the
 * local user is authenticated, a repeating timer calls registArchivement every five seconds. Each
 * call asks Social for the player's achievements and for the app's achievement descriptions
 * through asynchronous callbacks, and builds a list of descriptions that are not yet complete.
 * While the "Main" scene is active, it then reports 100 percent for each listed milestone whose
 * threshold the counters or the current level have reached. The cached counter fields hold the
 * last values seen, so push, star and hint milestones are checked only when the stored counter has
 * grown since the last check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames;
using System;
using System.Linq;
using UnityEngine.SceneManagement;

public class ArchivementController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance that runs Awake; a later instance neither replaces it nor is
    /// destroyed.
    /// </summary>
    public static ArchivementController instance;

    /// <summary>
    /// Cached copies of persisted counters, loaded in Start; registArchivement compares each with
    /// the stored value to detect growth.
    /// </summary>
    public int push;
    public int starCount;
    public int score;
    public int usedTotalHint;
 
    /// <summary>
    /// Becomes true once the incomplete list has been built from both loaded arrays; after that the
    /// filter branch is skipped, so the list is not rebuilt while this component lives, even if
    /// more achievements get completed.
    /// </summary>
    public bool achievementDupeCheck = false;
    /// <summary>
    /// The player's achievements as returned by the platform; stays null until a load returns at
    /// least one entry, so for a player with none it stays null and is requested again on every
    /// tick.
    /// </summary>
    public IAchievement[] achievements_complete_ = null;
    /// <summary>
    /// Every achievement registered for the app; null until a load returns a non-empty array.
    /// </summary>
    public IAchievementDescription[] achievements_ = null;
    /// <summary>
    /// Descriptions with no fully completed entry; the milestone loops iterate only this list, so
    /// an id missing from it is never reported by this class.
    /// </summary>
    public List<IAchievementDescription> achievements_except_complete = new List<IAchievementDescription>();

    private void Awake()
    {
        if (null == instance) {
            instance = this;
        }
    }

    void Start()
    {
        // The caches start from the stored values, so a milestone already reached before this
        // point is only reported after the matching stored counter rises again.
        push = CPlayerPrefs.GetInt("push", 0);
        starCount = CPlayerPrefs.GetInt("starCount", 0);
        score = CPlayerPrefs.GetInt("score", 0);
        usedTotalHint = CPlayerPrefs.GetInt("usedTotalHint", 0);

        // Reporting starts only after authentication; if the callback reports failure, the
        // repeating timer is never started during this run.
        if (Social.localUser.authenticated == false) {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    // First call after 0.1 seconds, then one every 5 seconds.
                    InvokeRepeating("registArchivement", 0.1f, 5f);
                }
            });
        } else {
            // Already authenticated, so the same schedule starts at once without another sign-in.
            InvokeRepeating("registArchivement", 0.1f, 5f);
        }
    }

    void Update()
    {
      
    }

    /// <summary>
    /// Each tick requests any data still missing, then builds the incomplete list, then checks
    /// thresholds. The loads answer through callbacks that may run after this method returns, so
    /// the arrays they fetch can first be seen by the filter step on a later tick, delaying the
    /// first reports by one or more five-second intervals.
    /// </summary>
    private void registArchivement()
    {
        // 이전에 달성했던 업적 리스트를 가져온다.
        if (achievements_complete_ == null)
        {
            // Requested again on every tick while the field is null; an empty result leaves it
            // null.
            Social.LoadAchievements ((achievements_complete) => {
                if (achievements_complete.Length > 0)
                {
                    achievements_complete_ = achievements_complete;
                }
            });
        }

        // 앱에 등록된 업적 리스트를 가져온다.
        if (achievements_ == null)
        {
            // Same pattern for the registered descriptions: retried each tick until a non-empty
            // array arrives.
            Social.LoadAchievementDescriptions ((descriptions) => {
                if (descriptions.Length > 0) {
                    achievements_ = descriptions;
                }
            });
        }

        // Runs once, when both arrays are present. Example: descriptions A, B, C with player
        // entries A at 100 and B at 40 give the list B, C, since partial progress does not count
        // as complete.
        if (!achievementDupeCheck && achievements_ != null && achievements_complete_ != null) {
            achievements_except_complete = new List<IAchievementDescription>();

            foreach (IAchievementDescription ad in achievements_) {
                bool isComplete = false;
                foreach (IAchievement a in achievements_complete_) {
                    // Needs an exact 100f and an equal id string; an entry at 99.9 keeps the
                    // description in the list.
                    if (ad.id == a.id && a.percentCompleted == 100f) {
                        isComplete = true;
                        break;
                    }
                }

                if (!isComplete) {
                    achievements_except_complete.Add(ad);
                }
            }

            // Blocks this branch from now on, so the list built here is kept.
            achievementDupeCheck = true;
        } else if (achievements_ != null && achievements_complete_ == null) {
            // While descriptions are loaded but the player array is still null, every description
            // counts as incomplete and the list is rebuilt from them on each tick.
            achievements_except_complete = achievements_.OfType<IAchievementDescription>().ToList();
        }

        // All reporting is limited to the scene named "Main"; the loads and the list build above
        // still run in any scene.
        if (SceneManager.GetActiveScene().name.Equals("Main")) { // 메인 화면에 있을 때만
            // The field starts as an empty list and is only reassigned to new lists, so this
            // passes; with an empty list the loops below report nothing.
            if (achievements_except_complete != null) {
                // Only a rise in the stored counter triggers a check, and the cache is updated
                // before the loop so the same value does not trigger again next tick. Example:
                // cache 8 and stored 12 set push to 12 and report ACHIEVEMENT_PUSH_1 and
                // ACHIEVEMENT_PUSH_10 if both are listed; a stored value below the cache is
                // ignored.
                if (push < CPlayerPrefs.GetInt("push", 0)) {
                    push = CPlayerPrefs.GetInt("push", 0);

                    // For each description every threshold is tested, and a report is sent only
                    // when the threshold is met and the id matches, so each reached milestone is
                    // reported at most once per pass. Push thresholds are 1 (push > 0), 10, 50,
                    // 100, 500, 1000, 3000, 5000 and 10000.
                    foreach (IAchievementDescription ad in achievements_except_complete) {
                        if (push > 0) {
                            if (ad.id == "ACHIEVEMENT_PUSH_1") {
                                // A null callback is passed, so the outcome of each report is not
                                // observed here.
                                Social.ReportProgress("ACHIEVEMENT_PUSH_1", 100.0f, null);
                            }
                        }

                        if (push >= 10) {
                            if (ad.id == "ACHIEVEMENT_PUSH_10") {
                                Social.ReportProgress("ACHIEVEMENT_PUSH_10", 100.0f, null);
                            }
                        }

                        if (push >= 50) {
                            if (ad.id == "ACHIEVEMENT_PUSH_50") {
                                Social.ReportProgress("ACHIEVEMENT_PUSH_50", 100.0f, null);
                            }
                        }

                        if (push >= 100) {
                            if (ad.id == "ACHIEVEMENT_PUSH_100") {
                                Social.ReportProgress("ACHIEVEMENT_PUSH_100", 100.0f, null);
                            }
                        }

                        if (push >= 500) {
                            if (ad.id == "ACHIEVEMENT_PUSH_500") {
                                Social.ReportProgress("ACHIEVEMENT_PUSH_500", 100.0f, null);
                            }
                        }

                        if (push >= 1000) {
                            if (ad.id == "ACHIEVEMENT_PUSH_1000") {
                                Social.ReportProgress("ACHIEVEMENT_PUSH_1000", 100.0f, null);
                            }
                        }

                        if (push >= 3000) {
                            if (ad.id == "ACHIEVEMENT_PUSH_3000") {
                                Social.ReportProgress("ACHIEVEMENT_PUSH_3000", 100.0f, null);
                            }
                        }

                        if (push >= 5000) {
                            if (ad.id == "ACHIEVEMENT_PUSH_5000") {
                                Social.ReportProgress("ACHIEVEMENT_PUSH_5000", 100.0f, null);
                            }
                        }

                        if (push >= 10000) {
                            if (ad.id == "ACHIEVEMENT_PUSH_10000") {
                                Social.ReportProgress("ACHIEVEMENT_PUSH_10000", 100.0f, null);
                            }
                        }
                    }
                }

                // Same scheme for stars, with thresholds 1, 10, 30, 50, 100, 300, 1000, 2000 and
                // 3000. Example: a stored count rising to 45 reports ACHIEVEMENT_STAR_1,
                // ACHIEVEMENT_STAR_10 and ACHIEVEMENT_STAR_30 when listed.
                if (starCount < CPlayerPrefs.GetInt("starCount", 0)) {
                    starCount = CPlayerPrefs.GetInt("starCount", 0);

                    foreach (IAchievementDescription ad in achievements_except_complete) {
                        if (starCount > 0) {
                            if (ad.id == "ACHIEVEMENT_STAR_1") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_1", 100.0f, null);
                            }
                        }

                        if (starCount >= 10) {
                            if (ad.id == "ACHIEVEMENT_STAR_10") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_10", 100.0f, null);
                            }
                        }

                        if (starCount >= 30) {
                            if (ad.id == "ACHIEVEMENT_STAR_30") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_30", 100.0f, null);
                            }
                        }

                        if (starCount >= 50) {
                            if (ad.id == "ACHIEVEMENT_STAR_50") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_50", 100.0f, null);
                            }
                        }

                        if (starCount >= 100) {
                            if (ad.id == "ACHIEVEMENT_STAR_100") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_100", 100.0f, null);
                            }
                        }

                        if (starCount >= 300) {
                            if (ad.id == "ACHIEVEMENT_STAR_300") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_300", 100.0f, null);
                            }
                        }

                        if (starCount >= 1000) {
                            if (ad.id == "ACHIEVEMENT_STAR_1000") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_1000", 100.0f, null);
                            }
                        }

                        if (starCount >= 2000) {
                            if (ad.id == "ACHIEVEMENT_STAR_2000") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_2000", 100.0f, null);
                            }
                        }

                        if (starCount >= 3000) {
                            if (ad.id == "ACHIEVEMENT_STAR_3000") {
                                Social.ReportProgress("ACHIEVEMENT_STAR_3000", 100.0f, null);
                            }
                        }
                    }
                }

                // Same scheme for hints used, with thresholds 1, 10, 30, 50, 100, 200, 300 and
                // 500.
                if (usedTotalHint < CPlayerPrefs.GetInt("usedTotalHint", 0)) {
                   usedTotalHint = CPlayerPrefs.GetInt("usedTotalHint", 0);

                    foreach (IAchievementDescription ad in achievements_except_complete) {
                        if (usedTotalHint > 0) {
                            if (ad.id == "ACHIEVEMENT_HINT_1") {
                                Social.ReportProgress("ACHIEVEMENT_HINT_1", 100.0f, null);
                            }
                        }

                        if (usedTotalHint >= 10) {
                            if (ad.id == "ACHIEVEMENT_HINT_10") {
                                Social.ReportProgress("ACHIEVEMENT_HINT_10", 100.0f, null);
                            }
                        }

                        if (usedTotalHint >= 30) {
                            if (ad.id == "ACHIEVEMENT_HINT_30") {
                                Social.ReportProgress("ACHIEVEMENT_HINT_30", 100.0f, null);
                            }
                        }

                        if (usedTotalHint >= 50) {
                            if (ad.id == "ACHIEVEMENT_HINT_50") {
                                Social.ReportProgress("ACHIEVEMENT_HINT_50", 100.0f, null);
                            }
                        }

                        if (usedTotalHint >= 100) {
                            if (ad.id == "ACHIEVEMENT_HINT_100") {
                                Social.ReportProgress("ACHIEVEMENT_HINT_100", 100.0f, null);
                            }
                        }

                        if (usedTotalHint >= 200) {
                            if (ad.id == "ACHIEVEMENT_HINT_200") {
                                Social.ReportProgress("ACHIEVEMENT_HINT_200", 100.0f, null);
                            }
                        }

                        if (usedTotalHint >= 300) {
                            if (ad.id == "ACHIEVEMENT_HINT_300") {
                                Social.ReportProgress("ACHIEVEMENT_HINT_300", 100.0f, null);
                            }
                        }

                        if (usedTotalHint >= 500) {
                            if (ad.id == "ACHIEVEMENT_HINT_500") {
                                Social.ReportProgress("ACHIEVEMENT_HINT_500", 100.0f, null);
                            }
                        }
                    }
                }

                // World and level are read fresh each tick and are not compared with a cache, so
                // while in Main any reached level milestone still in the list is reported on every
                // tick.
                int currentWorld = LevelController.GetCurrentWorld();
                int currentLevel = LevelController.GetCurrentLevel(currentWorld);

                // World 1 milestones start at level 2 (currentLevel > 1), then 10, 50, 100, 300,
                // 500 and 1000; level 1 reports nothing. Example: level 120 reports LEVEL_2,
                // LEVEL_10, LEVEL_50 and LEVEL_100 for world 1.
                if (currentWorld == 1 && currentLevel > 0) {
                    foreach (IAchievementDescription ad in achievements_except_complete) {
                        if (currentLevel > 1)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_2") {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_2", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 10)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_10") {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_10", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 50)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_50") {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_50", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 100)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_100") {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_100", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 300)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_300") {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_300", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 500)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_500") {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_500", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 1000)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_1000") {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_1000", 100.0f, null);
                            }
                        }
                    }
                }

                // Applies the same world 1 conditions and ids as the loop above, in the same pass.
                if (currentWorld == 1 && currentLevel > 0)
                {
                    foreach (IAchievementDescription ad in achievements_except_complete)
                    {
                        if (currentLevel > 1)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_2")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_2", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 10)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_10")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_10", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 50)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_50")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_50", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 100)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_100")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_100", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 300)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_300")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_300", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 500)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_500")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_500", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 1000)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD1_LEVEL_1000")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD1_LEVEL_1000", 100.0f, null);
                            }
                        }
                    }
                }

                // World 2 milestones start at level 1; the inner currentLevel > 0 test repeats the
                // outer condition, so ACHIEVEMENT_WORLD2_LEVEL_1 is reported whenever world 2 is
                // current and the id is listed.
                if (currentWorld == 2 && currentLevel > 0)
                {
                    foreach (IAchievementDescription ad in achievements_except_complete)
                    {
                        if (currentLevel > 0)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD2_LEVEL_1")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD2_LEVEL_1", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 10)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD2_LEVEL_10")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD2_LEVEL_10", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 50)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD2_LEVEL_50")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD2_LEVEL_50", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 100)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD2_LEVEL_100")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD2_LEVEL_100", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 300)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD2_LEVEL_300")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD2_LEVEL_300", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 500)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD2_LEVEL_500")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD2_LEVEL_500", 100.0f, null);
                            }
                        }

                        if (currentLevel >= 1000)
                        {
                            if (ad.id == "ACHIEVEMENT_WORLD2_LEVEL_1000")
                            {
                                Social.ReportProgress("ACHIEVEMENT_WORLD2_LEVEL_1000", 100.0f, null);
                            }
                        }
                    }
                }
           }
        }
    }
}

/// <summary>
/// The player's progress per world, kept in CPlayerPrefs. Worlds and levels start at 1.
/// </summary>
public static class LevelController
{
    public static int GetCurrentWorld()
    {
        // Reads 1 when nothing has been saved yet, so a new player starts in world 1.
        return CPlayerPrefs.GetInt("current_world", 1);
    }

    public static void SetCurrentWorld(int world)
    {
        CPlayerPrefs.SetInt("current_world", world);
    }

    public static int GetCurrentLevel()
    {
        return GetCurrentLevel(GetCurrentWorld());
    }

    public static int GetCurrentLevel(int world)
    {
        // Each world keeps its own key, so world 3 reads "current_level_3" and defaults to level
        // 1.
        return CPlayerPrefs.GetInt("current_level_" + world, 1);
    }

    public static void SetCurrentLevel(int world, int level)
    {
        CPlayerPrefs.SetInt("current_level_" + world, level);
    }

    public static int GetUnlockLevel(int world)
    {
        return CPlayerPrefs.GetInt("unlock_level_" + world, 1);
    }

    public static void SetUnlockLevel(int world, int level)
    {
        CPlayerPrefs.SetInt("unlock_level_" + world, level);
    }

    public static int GetNumStarInWorld(int world, int level, int defaultValue = 0)
    {
        // The underscore keeps keys distinct: world 1 level 12 is "num_star_1_12", and world 11
        // level 2 is "num_star_11_2".
        return CPlayerPrefs.GetInt("num_star_" + world + "_" + level, defaultValue);
    }

    // Keeps the most stars ever earned on the level.
    public static void SetNumStarInWorld(int world, int level, int numStar)
    {
        // Compared with the stored count, read with default 0, so a first result above 0 is saved.
        // With 2 stored, 3 overwrites it and 1 is ignored.
        if (numStar > GetNumStarInWorld(world, level))
            CPlayerPrefs.SetInt("num_star_" + world + "_" + level, numStar);
    }

    // 0 means no best move yet.
    public static int GetBestMove(int world, int level, int defaultValue = 0)
    {
        return CPlayerPrefs.GetInt("best_move_" + world + "_" + level, defaultValue);
    }

    // Keeps the fewest moves.
    public static void SetBestMove(int world, int level, int move)
    {
        int best = GetBestMove(world, level);
        // With 12 stored, a run of 9 overwrites it and 15 does not. A stored 0 lets any move in.
        if (best == 0 || move < best)
            CPlayerPrefs.SetInt("best_move_" + world + "_" + level, move);
    }

    public static int GetLastPlayedLevel(int world)
    {
        // Defaults to 0 rather than the first level, 1, when the world has no entry.
        return CPlayerPrefs.GetInt("last_played_level_" + world, 0);
    }

    public static void SetLastPlayedLevel(int world, int level)
    {
        CPlayerPrefs.SetInt("last_played_level_" + world, level);
    }

    public static void SetScore(int score)
    {
        CPlayerPrefs.SetInt("score", score);
    }

    public static int GetScore(int defaultValue)
    {
        // The caller chooses the value returned when no score is saved.
        return CPlayerPrefs.GetInt("score", defaultValue);
    }

    public static void SetUnlockWorld(int world)
    {
        CPlayerPrefs.SetInt("unlock_world", world);
    }

    // Adds delta to the total of pushes (ArchivementController reads "push").
    public static void SetPushCount(int delta)
    {
        // Read-modify-write: with 40 stored, a delta of 3 leaves 43.
        CPlayerPrefs.SetInt("push", GetPushCount() + delta);
    }

    public static int GetPushCount()
    {
        return CPlayerPrefs.GetInt("push", 0);
    }
}

// Indexes DialogController.baseDialogs.
public enum DialogType
{
    /// <summary>
    /// Reordering or inserting values shifts every later index into baseDialogs.
    /// </summary>
    GetHint,
    PauseForReward,
    SelectLevels,
    Shop,
    SelectLanguage,
    Settings,
    EndGame,
    InGamePause
}

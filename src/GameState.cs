using SimpleJSON;

public class GameState
{
    // 게임 모드를 정해준다
    public enum GameMode
    {
        Challenge,
        Multiplayer
    };
    
    public static GameMode currentMode;


    /// <summary>
    /// Static, so the loaded node stays until it is overwritten.
    /// </summary>
    public static JSONNode LoadedLevelNode = null;

} // end GameState

/*
 * Compile-time settings gathered in one class: ad unit and store identifiers, leaderboard entries,
 * the tween mode, timing periods, screen size and aspect limits, the level count and the sign-in
 * limit.
 */
using UnityEngine;

public class CommonConst  
{
	/// <summary>
	/// Const values are copied into each caller at compile time, so changing one here needs the
	/// callers rebuilt as well.
	/// </summary>
	public const string ADMOB_ANDROID = "ca-app-pub-0000000000000000/0000000000";
	public const string VIDEO_ADMOB_ANDROID = "ca-app-pub-0000000000000000/0000000001";
	public const string REWORD_ADMOB_ANDROID = "ca-app-pub-0000000000000000/0000000002";

	public const string ADMOB_IOS = "" ;
	public const string VIDEO_ADMOB_IOS = "";

	public const string ADMOB_BANNER = "ca-app-pub-0000000000000000/0000000003";

    // Stores Information
    public const string IOS_APP_ID = "IOS_APP_ID_PLACEHOLDER";
    public const string MAC_APP_ID = "MAC_APP_ID_PLACEHOLDER";
    public const string BB_APP_ID = "BB_APP_ID_PLACEHOLDER";

    public const string FACE_PAGE_ID = "FACEBOOK_PAGE_ID_PLACEHOLDER";

    public const string ANDROID_LINK = "https://play.google.com/store/apps/details?id=com.example.puzzlegame";

	/// <summary>
	/// Declared static readonly rather than const, so the array reference is fixed but its two
	/// entries can still be changed at run time.
	/// </summary>
	public static readonly string[] LEADERBOARD = new string[] 
	{ 
		string.Empty, 
		string.Empty 
	} ;

	public const string GP_PAGE_LINK = "https://plus.google.com/000000000000000000000/posts";

	public const iTween.DimensionMode ITWEEN_MODE = iTween.DimensionMode.mode2D;

	public const bool ENCRYPTION_PREFS = true;

	public const int MIN_LEVEL_TO_RATE = 3;

	public const int ADS_PERIOD = 120;

	public const int ADS_REWARD_PERIOD = 15;

	public const int FREE_REWARD_PERIOD = 10800;

	public const int FREE_REWARD_REMIND = 600;

	public const int MAX_FRIEND_IN_MAP = 15;

	public const int FACE_AVATAR_SIZE = 100;

	public const int TARGET_WIDTH = 640;

	public const int TARGET_HEIGHT = 1150;

	/// <summary>
	/// 4f / 3 evaluates to about 1.333; for comparison, the 640 by 1150 target gives 1150 / 640 ≈
	/// 1.797.
	/// </summary>
	public const float MIN_ASPECT = 4f / 3;

	public const float MAX_ASPECT = 1.78f;

	public const int TOTAL_LEVELS = 50;

	public const int NOTIFICATION_DAILY_GIFT = 0;

	public const int MAX_AUTO_SIGNIN = 2;

}

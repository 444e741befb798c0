using UnityEngine;


namespace Assets.GalvaTix.scripts {
	public class Constants {
		/// <summary>
		/// Speed cap; Player allows up to MAX_SPEED times (1 + acceleration), e.g. 20 * 1.25 = 25.
		/// </summary>
		public const float MAX_SPEED = 20;
		
		public const float JUMP_DISTANCE_FACTOR = 0.8f;

		// ==============================================================================
		// 										PLAYER PREFs
		// ==============================================================================
		
		// name of the PlayerPref that holds the top10 highscores
		public const string PLAYER_PREVS_PERSONAL_HIGHSCORE = "highscores";
		// name of the PlayerPref that holds the daily top100 highscores
		public const string PLAYER_PREVS_DAILY_HIGHSCORES = "highscores_daily";
		// name of the PlayerPref that holds the date of the last daily highscore
		public const string PLAYER_PREVS_LAST_DAILY = "highscores_last_daily";
		// name of the PlayerPref that holds the weekly top100 highscores
		public const string PLAYER_PREVS_WEEKLY_HIGHSCORES = "highscores_weekly";
		// name of the PlayerPref that holds the date of the last weekly highscore
		public const string PLAYER_PREVS_LAST_WEEKLY = "highscores_last_weekly";
		// name of the PlayerPref that holds all the achieved trophies
		public const string PLAYER_PREVS_TROPHY_LIST = "highscores_my_trophies";
		
		// name of the PlayerPref that contains a generated unique ID for the player
		public const string PLAYER_PREVS_ID = "playerid";
		// name of the PlayerPref that contains the last entered name
		public const string PLAYER_PREVS_SETTINGS_NAME = "playername";
		// name of the PlayerPref that contains the current volume
		public const string PLAYER_PREVS_SETTINGS_VOLUME = "volume";
		// name of the PlayerPref that contains the current trophy
		public const string PLAYER_PREVS_CURRENT_TROPHY = "trophy";

		// name of the PlayerPref that contains the current vibration setting
		public const string PLAYER_PREVS_SETTINGS_VIBRATION = "vibration";

		// name of the PlayerPref that contains the current score-submission setting
		public const string PLAYER_PREVS_SETTINGS_SUBMISSION = "submission";

		// ==============================================================================
		// 										Scene Identifiers
		// ==============================================================================
		public const int SCENE_GAME = 3;
		/// <summary>
		/// Scene build indices; they must match the order of scenes in the build settings.
		/// </summary>
		public const int SCENE_DAILY = 4;
		public const int SCENE_TUTORIAL = 2;
		public const int SCENE_MENU = 1;
		
		// ==============================================================================
		// 										Trophy Cutoffs
		// ==============================================================================

		public const int TROPHY_GOLD = 95;
		public const int TROPHY_SILVER = 55;
		public const int TROPHY_BRONZE = 20;

		// ==============================================================================
		// 										Parse Construction
		// ==============================================================================
		public const char HIGHSCORES_ENTRY_SEPARATOR = ':';
		public const char HIGHSCORES_SEPARATOR = ' ';


		// ==============================================================================
		// 										Score Multipliers
		// ==============================================================================

		public const float DISTANCE_SCORE_MULTIPLIER = 5f;
		public const float DISTANCE_SCORE_OFFSET = 8f;
	}

}

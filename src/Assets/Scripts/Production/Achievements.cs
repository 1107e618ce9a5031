/*
 * Tracks fifteen achievements in three parallel static arrays indexed by id minus one: store ids,
 * Android ids and unlock flags. On Start, the saved flags and counters are loaded from SaveData.
 * Gameplay code then calls the static handlers, which bump counters or test thresholds and call
 * unlockAchievement to record, persist and report each unlock. Counters persist only when
 * saveGrindNumbers runs, and day/night progress is never saved.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {
    
	public static string ACH_1_DOUBLE_FIGURES		 = "com.ralnozo.rollerpolar.doublefigures";
	public static string ACH_2_TRIPLE_FIGURES		 = "com.ralnozo.rollerpolar.triplefigures";
	public static string ACH_3_JUMP_BALL			 = "com.ralnozo.rollerpolar.fromonetoanother";
	public static string ACH_4_SUPERMAN				 = "com.ralnozo.rollerpolar.superman";
	public static string ACH_5_SPEED_DEMON			 = "com.ralnozo.rollerpolar.speeddemon";
	public static string ACH_6_JUMP_BALL_30			 = "com.ralnozo.rollerpolar.greatballsofsnow";
	public static string ACH_7_100_ROCKS			 = "com.ralnozo.rollerpolar.rockhopper";
	public static string ACH_8_100_TREES			 = "com.ralnozo.rollerpolar.upandover";
	public static string ACH_9_100_MOOSE			 = "com.ralnozo.rollerpolar.mooveit";
	public static string ACH_10_100_BEAVER			 = "com.ralnozo.rollerpolar.beaverleaper";
	public static string ACH_11_SNOWMAN				 = "com.ralnozo.rollerpolar.skipasnowman";
	public static string ACH_12_HAT_TRIP			 = "com.ralnozo.rollerpolar.hathazard";
	public static string ACH_13_BIRD_TRIP			 = "com.ralnozo.rollerpolar.flylikeabird";
	public static string ACH_14_PENGUIN_TRIP		 = "com.ralnozo.rollerpolar.enjoyyourtrip";
	public static string ACH_15_DAY_AND_NIGHT		 = "com.ralnozo.rollerpolar.dayandnight";
	
	/// <summary>
	/// Order must match the 1-based id fields below and _googleNames: id 1 maps to index 0, so a
	/// new achievement needs an entry at the same position in all three arrays.
	/// </summary>
	private static string[] _names = new string[]{
	  	           ACH_1_DOUBLE_FIGURES,
			       ACH_2_TRIPLE_FIGURES,
			       ACH_3_JUMP_BALL,
			       ACH_4_SUPERMAN,
			       ACH_5_SPEED_DEMON,
			       ACH_6_JUMP_BALL_30,
			       ACH_7_100_ROCKS,
			       ACH_8_100_TREES,
			       ACH_9_100_MOOSE,
			       ACH_10_100_BEAVER,
			       ACH_11_SNOWMAN,
			       ACH_12_HAT_TRIP,
			       ACH_13_BIRD_TRIP,
			       ACH_14_PENGUIN_TRIP,
			       ACH_15_DAY_AND_NIGHT};
	
	public static string G_ACH_ID_1_DOUBLE_FIGURES = "GOOGLE_ACHIEVEMENT_ID_1";
	public static string G_ACH_ID_2_TRIPLE_FIGURES = "GOOGLE_ACHIEVEMENT_ID_2";
	public static string G_ACH_ID_3_JUMP_BALL = "GOOGLE_ACHIEVEMENT_ID_3";
	public static string G_ACH_ID_4_SUPERMAN = "GOOGLE_ACHIEVEMENT_ID_4";
	public static string G_ACH_ID_5_SPEED_DEMON = "GOOGLE_ACHIEVEMENT_ID_5";
	public static string G_ACH_ID_6_JUMP_BALL_30 = "GOOGLE_ACHIEVEMENT_ID_6";
	public static string G_ACH_ID_7_100_ROCKS = "GOOGLE_ACHIEVEMENT_ID_7";
	public static string G_ACH_ID_8_100_TREES = "GOOGLE_ACHIEVEMENT_ID_8";
	public static string G_ACH_ID_9_100_MOOSE = "GOOGLE_ACHIEVEMENT_ID_9";
	public static string G_ACH_ID_10_100_BEAVER = "GOOGLE_ACHIEVEMENT_ID_10";
	public static string G_ACH_ID_11_SNOWMAN = "GOOGLE_ACHIEVEMENT_ID_11";
	public static string G_ACH_ID_12_HAT_TRIP = "GOOGLE_ACHIEVEMENT_ID_12";
	public static string G_ACH_ID_13_BIRD_TRIP = "GOOGLE_ACHIEVEMENT_ID_13";
	public static string G_ACH_ID_14_PENGUIN_TRIP = "GOOGLE_ACHIEVEMENT_ID_14";
	public static string G_ACH_ID_15_DAY_AND_NIGHT = "GOOGLE_ACHIEVEMENT_ID_15";
	
	/// <summary>
	/// Reported instead of _names when the platform is Android, in the same index order as _names.
	/// </summary>
	private static string[] _googleNames = new string[]{
	  	           G_ACH_ID_1_DOUBLE_FIGURES,
			       G_ACH_ID_2_TRIPLE_FIGURES,
			       G_ACH_ID_3_JUMP_BALL,
			       G_ACH_ID_4_SUPERMAN,
			       G_ACH_ID_5_SPEED_DEMON,
			       G_ACH_ID_6_JUMP_BALL_30,
			       G_ACH_ID_7_100_ROCKS,
			       G_ACH_ID_8_100_TREES,
			       G_ACH_ID_9_100_MOOSE,
			       G_ACH_ID_10_100_BEAVER,
			       G_ACH_ID_11_SNOWMAN,
			       G_ACH_ID_12_HAT_TRIP,
			       G_ACH_ID_13_BIRD_TRIP,
			       G_ACH_ID_14_PENGUIN_TRIP,
			       G_ACH_ID_15_DAY_AND_NIGHT};
	
	public static int id_Double 	= 1;
	public static int id_Triple 	= 2;
	public static int id_JumpBall 	= 3;
	public static int id_Superman 	= 4;
	public static int id_Speed 		= 5;
	public static int id_JumpBall30	= 6;
	public static int id_100Rocks 	= 7;
	public static int id_100Trees 	= 8;
	public static int id_100Moose 	= 9;
	public static int id_100Beaver 	= 10;
	public static int id_Snowman 	= 11;
	public static int id_TripHat 	= 12;
	public static int id_TripBird 	= 13;
	public static int id_TripPenguin= 14;
	public static int id_DayNight	= 15;
	
	/// <summary>
	/// These fields are read only once, when _unlocks is built. Because bool is a value type, later
	/// unlocks change _unlocks but leave these fields false.
	/// </summary>
	public static bool boolDouble	 = false;
	public static bool boolTriple	 = false;
	public static bool boolJumpBall	 = false;
	public static bool boolSuperman	 = false;
	public static bool boolSpeed	 = false;
	public static bool boolJumpBall30= false;
	public static bool bool100Rocks	 = false;
	public static bool bool100Trees	 = false;
	public static bool bool100Moose	 = false;
	public static bool bool100Beaver = false;
	public static bool boolSnowman	 = false;
	public static bool boolTripHat	 = false;
	public static bool boolTripBird	 = false;
	public static bool boolTripPenguin=false;
	public static bool boolDayNight	 = false;

	/// <summary>
	/// Live unlock state, built from the copies above and then updated from saved data in Start.
	/// </summary>
	private static bool[] _unlocks = new bool[]{
	  	           boolDouble,
				   boolTriple,
				   boolJumpBall,
				   boolSuperman,
				   boolSpeed,
				   boolJumpBall30,
				   bool100Rocks,
				   bool100Trees,
				   bool100Moose,
				   bool100Beaver,
				   boolSnowman,
				   boolTripHat,
				   boolTripBird,
				   boolTripPenguin,
				   boolDayNight};
	
	/// <summary>
	/// Running counts across sessions, loaded by getGrindNumbers and written back only by
	/// saveGrindNumbers.
	/// </summary>
	private static int _numBalls = 0;
	private static int _numRocks = 0;
	private static int _numTrees = 0;
	private static int _numMoose = 0;
	private static int _numBeavers = 0;
	
	/// <summary>
	/// Held only in memory, so both day and night must be played in the same run for the combined
	/// achievement.
	/// </summary>
	private static bool _playDay = false;
	private static bool _playNight = false;

	private static int _numBirds = 0;
	
	void Start(){
		// Only ever sets flags to true; a saved value other than 1 leaves the initial false in
		// place.
		for (int t=0; t<_unlocks.Length; t++){
			int num = SaveData.isAchievementUnlocked(_names[t]);
			if (num == 1){
				_unlocks[t] = true;
			}
		}
		getGrindNumbers(); 
	}
	
	public static bool getAchievement(int id){
		// Valid ids are 1 to 15; any other value throws IndexOutOfRangeException.
		return _unlocks[id-1];
	}
	
	/// <summary>
	/// Does not check whether the achievement is already unlocked, so callers test getAchievement
	/// first to avoid reporting it again.
	/// </summary>
	public static void unlockAchievement(int id){
		int trueId = id-1;
		_unlocks[trueId] = true;
		SaveData.setAchievementUnlocked(_names[trueId], 1);
		string achievementName;
		if(GameSettings.getPlatform() == GameSettings.PlatformTypes.android){	
			achievementName = _googleNames[trueId];
		}
		else{
			achievementName = _names[trueId];
		}
		
		RalnozoUtils.ReportAchievement(achievementName);
	}
	
	/// <summary>
	/// Clears the saved and in-memory flags only; the grind counters and the day/night flags keep
	/// their values.
	/// </summary>
	public void lockAllAchievements(){
		for (int t=0; t<_names.Length; t++){
			SaveData.setAchievementUnlocked(_names[t], 0);
			_unlocks[t] = false;
		}
	}
	
	/// <summary>
	/// Hat and penguin unlock on the first trip, while a bird trip only counts towards the ten
	/// needed in birdHandler; any other id is ignored.
	/// </summary>
	public static void tripped(int id){
		if (id == id_TripHat){
			if(!getAchievement(id_TripHat)){
				unlockAchievement(id_TripHat);
			}
		}
		else if(id == id_TripBird){
			birdHandler();
		}
		else if(id == id_TripPenguin){
			if(!getAchievement(id_TripPenguin)){
				unlockAchievement(id_TripPenguin);
			}
		}
	}
	
	public static void supermanHandler(){
		if (!getAchievement(id_Superman)){
			unlockAchievement(id_Superman);
		}
	}
	
	public static void ballJumpHandler(bool fiveInARow){
		
		// The equality tests fire at exactly the first ball and the thirtieth, while fiveInARow is
		// checked on every call regardless of the count.
		_numBalls++;
		if (_numBalls == 1){
			if (!getAchievement(id_JumpBall)){
				unlockAchievement(id_JumpBall);
			}	
		}
		else if(_numBalls == 30){
			if (!getAchievement(id_JumpBall30)){
				unlockAchievement(id_JumpBall30);
			}
		}
		
		if (fiveInARow){
			if (!getAchievement(id_Speed)){
				unlockAchievement(id_Speed);
			}
		}
	}
	
	public static void snowmanSkipped(){
		if (getAchievement(id_Snowman)){
			return;
		}
		unlockAchievement(id_Snowman);
	}
	
	public static void rockHandler(){
		_numRocks++;
		// Using >= means a counter restored above 100 still unlocks on the next increment; for
		// example, a saved 120 becomes 121 and passes.
		if (_numRocks >= 100){
			if (!getAchievement(id_100Rocks)){
				unlockAchievement(id_100Rocks);
			}
		}
	}
	
	public static void treeHandler(){
		_numTrees++;
		if (_numTrees >= 100){
			if (!getAchievement(id_100Trees)){
				unlockAchievement(id_100Trees);
			}
		}
	}
	
	public static void mooseHandler(){
		_numMoose++;
		if (_numMoose >= 100){
			if (!getAchievement(id_100Moose)){
				unlockAchievement(id_100Moose);
			}
		}
	}

	public static void beaverHandler(){
		_numBeavers++;
		if (_numBeavers >= 100){
			if (!getAchievement(id_100Beaver)){
				unlockAchievement(id_100Beaver);
			}
		}
	}
	
	public static void birdHandler(){
		_numBirds++;
		// Ten bird trips are needed, counted across sessions whenever the counters are saved.
		if (_numBirds >= 10){
			if (!getAchievement(id_TripBird)){
				unlockAchievement(id_TripBird);
			}
		}		
	}

	public static void getGrindNumbers(){
		_numBalls 		= SaveData.getAchievementScore("numBalls");
		_numRocks 		= SaveData.getAchievementScore("numRocks");
		_numTrees 		= SaveData.getAchievementScore("numTrees");
		_numMoose 		= SaveData.getAchievementScore("numMoose");
		_numBeavers  	= SaveData.getAchievementScore("numBeavers");
		_numBirds 		= SaveData.getAchievementScore("numBirds");
	}
	
	public static void saveGrindNumbers(){
		SaveData.setAchievementScore("numBalls", _numBalls);
		SaveData.setAchievementScore("numRocks", _numRocks);
		SaveData.setAchievementScore("numTrees", _numTrees);
		SaveData.setAchievementScore("numMoose", _numMoose);
		SaveData.setAchievementScore("numBeavers", _numBeavers);
		SaveData.setAchievementScore("numBirds", _numBirds);
	}
	
	public static void resetGrindNumbers(){
		// Rereads the saved values, so any increments since the last saveGrindNumbers are
		// discarded.
		getGrindNumbers();
	}
	
	/// <summary>
	/// Scores below 10 do nothing, 10 to 99 unlock Double, and 100 or more unlock both; for
	/// example, 150 unlocks Double if it is missing and then Triple.
	/// </summary>
	public static void scoreHandler(int score){
		if (score < 10){
			return;
		}
		else if(score < 100){
			if(getAchievement(id_Double))	{
				return;
			}
			else{
				unlockAchievement(id_Double);
			}
		}
		else{
			if(!getAchievement(id_Double)){
				unlockAchievement(id_Double);
			}
			if(!getAchievement(id_Triple)){
				unlockAchievement(id_Triple);
			}	
		}
	}
	
	public static bool checkDayNight(){
		if(!_playDay){
			return false;
		}
		if(!_playNight){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// true records a day run and false a night run. Once both are set, for example by a day call
	/// followed by a night call, the second call unlocks DayNight, and from then on every call
	/// returns at once.
	/// </summary>
	public static void setPlayDay(bool day){
		if(getAchievement(id_DayNight)){
			return;
		}
		if(day){
			_playDay = true;
		}
		else{
			_playNight = true;
		}
		if(checkDayNight()){
			unlockAchievement(id_DayNight);
		}
	}
}

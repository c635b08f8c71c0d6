/*
 * Acts as the app-wide singleton that holds session and progress state, keeps most of it in
 * PlayerPrefs, reacts to every scene load and routes level changes. Awake publishes the instance
 * and caches the sibling components, and Start keeps the object alive across scene loads and
 * starts crash reporting and push notifications. OnSceneWasLoaded then runs on each later load to
 * log analytics, update progress counters, request an interstitial and adjust the scene's UI.
 * MoveToLevel is the navigation entry point: it switches music from an XML map, may show a one-off
 * bonus dialog instead of loading, and otherwise loads directly or after an interstitial through
 * SafeApplicationLoadLevel. Static helpers store per-level stars, played items and parameters
 * under keys that embed the level number.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using SmartLocalization;

namespace lannebex.domain {
	/// <summary>
	/// Expects to sit on a GameObject that also carries GUIParameters, TAGsManager, AudioManager,
	/// ADsManager and the purchasing component, because Awake and the lazy getters fetch them with
	/// GetComponent on this same object.
	/// </summary>
	public class AppController : MonoBehaviour {
		/// <summary>
		/// Assigned in Awake. SetStarsForLevel, ShouldOpenAllLevels and MoveToLevel reach members
		/// through it, so those paths need an Awake to have run first.
		/// </summary>
		public static AppController Instance;
		
		[HideInInspector]
		public Vector3 mouseDownPosition = Vector3.zero;
		[HideInInspector]
		public float summaryTouchMoving = 0;

		public AndroidSubPlatform subPlatform; 

		public bool ForceFirstLaunch = false;
		
		/// <summary>
		/// Awake forces this to false in non-debug builds; in debug builds it keeps whatever value
		/// it already had.
		/// </summary>
		public static bool isDebugBuild = false;

		[HideInInspector]
		public bool OpenAllLevels = false;

		/// <summary>
		/// Reset to 0 on every scene load in OnSceneWasLoaded.
		/// </summary>
		public int trickCounter = 0;

		public UnityEngine.Object RateDialogPrefab;
		public UnityEngine.Object DialogPrefab;
		public UnityEngine.Object hintBonusPanelPrefab;
	
		#region State
		private int _ScoreValue = 0;			//score (starts from 0)
		/// <summary>
		/// The getter of PlayedLevelsRateCount overwrites this from PlayerPrefs on each read, so it
		/// is only the last-read copy.
		/// </summary>
		private int _PlayedLevelsRateCount = 0;				//played levels without rating
		private int _PlayerRatedGame = 0;					//player rated app

		/// <summary>
		/// Reset to 0 on each gameplay scene load, so a restarted level starts with a new item.
		/// </summary>
		private int _FoundStandItem = 0;					//this point to number of item that we are looking for
		/// <summary>
		/// Kept at 0 until first read; the LastPlayedGameLevel getter then loads it from
		/// PlayerPrefs.
		/// </summary>
		private int _LastPlayedGameLevel = 0;				//last played scene that context with gameplay
		/// <summary>
		/// Kept at 0 until first read; the MaxPlayedLevel getter treats any value below 1 as not
		/// loaded.
		/// </summary>
		private int _MaxPlayedLevel = 0;					//max level player has been played
		
		/// <summary>
		/// These three mirror PlayerPrefs keys; the properties below re-read the keys on every get,
		/// so the fields hold only the last value read.
		/// </summary>
		private int _AchivMaxStarsLevels = 0;				//achievement parameters
		private int _AchivLevelsWithoutHint = 0;
		private int _AchivLevelsWithoutBlackScreen = 0;
		
		[HideInInspector]
		public bool ShouldShowShopOnLoad = false;			//signal for application script that we should show shopDialog on levelLoad

		#endregion

		/// <summary>
		/// Filled in Awake; all but the ADsManager getter fetch the component again if the field is
		/// still null.
		/// </summary>
		private GUIParameters _GUIParams		= null;
		private ADsManager _ADsManager			= null;
		private NortevikPurchasing _nortevikPurchasing	= null;
		private TAGsManager _TAGsManager		= null;
		private AudioManager _AudioManager		= null;
		private AppModel _model					= null;

		#region Getter/Setter
		//publics
		public ADsManager ADsManager {
			// Has no lazy lookup, unlike the other getters, so it stays null if Awake found no
			// ADsManager; OnSceneWasLoaded checks for null before requesting an ad.
			get {
				return _ADsManager;
			}
		}
		public NortevikPurchasing nortevikPurchasing{
			get {
				if(_nortevikPurchasing == null){
					_nortevikPurchasing = gameObject.GetComponent<NortevikPurchasing>();
				}
				return _nortevikPurchasing;
			}
		}
		public TAGsManager TAGsManager{
			get {
				if(_TAGsManager == null){
					_TAGsManager = gameObject.GetComponent<TAGsManager>();
				}
				return _TAGsManager;
			}
		}
		public AudioManager AudioManager{
			get {
				if(_AudioManager == null){
					_AudioManager = gameObject.GetComponent<AudioManager>();
				}
				return _AudioManager;
			}
		}
		
		private int _levelToLoad = 0;
		public int LevelToLoad{
			get {
				return _levelToLoad;
			}
		}
		
		public NortevikPlayer nortevikPlayer {
			get{
				// Reads the player from the model created in Awake.
				return _model.CurrentPlayer;
			}
		}
		
		public GUIParameters GUIParams{
			get {
				if(_GUIParams == null){
					_GUIParams = gameObject.GetComponent<GUIParameters>();
				}

				// Recheck is called on every access, not only on the first fetch, before the
				// parameters are returned.
				_GUIParams.Recheck();
				return _GUIParams;
			}
		}
		
		public int ScoreValue{
			get{
				return _ScoreValue;
			}
			set {
				// Negative values clamp to 0, e.g. assigning -50 stores 0; there is no upper
				// bound.
				if(value < 0){
					_ScoreValue = 0;
				}
				else{
					_ScoreValue = value;
				}
			}
		}

		private int _ScoreMultiplierValue = 1;
		public int ScoreMultiplierValue{
			get{
				return _ScoreMultiplierValue;
			}
			set {
				_ScoreMultiplierValue = value;
			}
		}

		public int SessionCount{
			get{
				// Has no backing field; each read and write goes straight to PlayerPrefs, and
				// Awake adds one per launch.
				return PlayerPrefs.GetInt("SessionsCount", 0);
			}
			set{
				PlayerPrefs.SetInt("SessionsCount", value);
				PlayerPrefs.Save();
			}
		}
		
		public bool shallShowLeaderboard{
			get{
				int shallShowLeaderboard = PlayerPrefs.GetInt("ShowLeaderboard", 0);
				// Stored as an int, where any non-zero value reads as true.
				return shallShowLeaderboard == 0 ? false : true;
			}
			set {
				bool oldValue = shallShowLeaderboard;
				// Writes and saves only when the value actually changes.
				if(oldValue != value){
					int newValue = value ? 1 : 0;
					PlayerPrefs.SetInt("ShowLeaderboard", newValue);
					PlayerPrefs.Save();
				}
			}
		}
		public int PlayedLevelsRateCount{
			get{
				// Awake resets this to 0 on each launch; CheckRateDialog compares it with the
				// configured threshold and zeroes it again when the dialog opens.
				_PlayedLevelsRateCount = PlayerPrefs.GetInt("PlayedLevelsRateCount", 0);
				return _PlayedLevelsRateCount;
			}
			set{
				PlayerPrefs.SetInt("PlayedLevelsRateCount", value);
				PlayerPrefs.Save();
			}
		}
		public int PlayerRatedGame{
			get{
				_PlayerRatedGame = PlayerPrefs.GetInt("PlayerRatedGame", 0);
				return _PlayerRatedGame;
			}
			set{
				PlayerPrefs.SetInt("PlayerRatedGame", value);
				PlayerPrefs.Save();
			}
		}
		
		private int _scenesPlayedFromLastAD = 0;
		public int ScenesPlayedFromLastAD{
			get{
				// MoveToLevel increments this on every call; the ++ there reads the key, adds one
				// and saves.
				_scenesPlayedFromLastAD = PlayerPrefs.GetInt("ScenesPlayedFromLastAD", 0);
				return _scenesPlayedFromLastAD;
			}
			set {
				PlayerPrefs.SetInt("ScenesPlayedFromLastAD", value);
				PlayerPrefs.Save();
			}
		}		

		public int FoundStandItem{
			get{
				return _FoundStandItem;
			}
			set {
				_FoundStandItem = value;
			}
		}
		
		/// <summary>
		/// Starts at 1 so that the first read, which sees a value below 2, loads from PlayerPrefs
		/// with a default of 2.
		/// </summary>
		int _LastPlayedLevel = 1;
		public int LastPlayedLevel{
			get {
				if( _LastPlayedLevel < 2){
					_LastPlayedLevel = PlayerPrefs.GetInt("LastPlayedLevel", 2);
				}
				return _LastPlayedLevel;
			}
			set {
				// Values below 2 are ignored, e.g. assigning 1 leaves both the field and the
				// stored key unchanged.
				if(value >= 2){
					_LastPlayedLevel = value;
					PlayerPrefs.SetInt("LastPlayedLevel", value);
					PlayerPrefs.Save();
				}
			}
		}
		
		
		public int LastPlayedGameLevel{
			get {
				// Unlike LastPlayedLevel, the setter below has no lower bound and stores any
				// value.
				if( _LastPlayedGameLevel < 1){
					_LastPlayedGameLevel = PlayerPrefs.GetInt("LastPlayedGameLevel", 1);
				}
				return _LastPlayedGameLevel;
			}
			set {
				_LastPlayedGameLevel = value;
				PlayerPrefs.SetInt("LastPlayedGameLevel", value);
				PlayerPrefs.Save();
			}
		}
		public int MaxPlayedLevel{
			get {
				if( _MaxPlayedLevel < 1){
					_MaxPlayedLevel = PlayerPrefs.GetInt("MaxPlayedLevel", 1);
				}
				return _MaxPlayedLevel;
			}
			set {
				// Only raises the value, comparing against the cached field: with the field at 5,
				// assigning 3 is ignored and assigning 7 stores and saves 7.
				if(_MaxPlayedLevel < value){
					_MaxPlayedLevel = value;
					PlayerPrefs.SetInt("MaxPlayedLevel", value);
					PlayerPrefs.Save();
				}
			}
		}

	
		/// <summary>
		/// -1 marks the value as not yet loaded; the first read takes the stored value or 1.0.
		/// </summary>
		float _MusicVolume = -1f;
		public float MusicVolume{
			get{
				if(_MusicVolume < 0f){
					_MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1.0f);
				}
				return _MusicVolume;
			}
			set {
				_MusicVolume = value;
				// Unlike most setters here, this does not call PlayerPrefs.Save, so the value
				// reaches disk at a later save.
				PlayerPrefs.SetFloat("MusicVolume", value);
			}
		}
		
		/// <summary>
		/// Uses the same -1 sentinel and unsaved write as MusicVolume.
		/// </summary>
		float _SoundVolume = -1f;
		public float SoundVolume{
			get{
				if(_SoundVolume < 0f){
					_SoundVolume = PlayerPrefs.GetFloat("SoundVolume", 1.0f);
				}
				return _SoundVolume;
			}
			set {
				_SoundVolume = value;
				PlayerPrefs.SetFloat("SoundVolume", value);
			}
		}
		
		/// <summary>
		/// SetStarsForLevel increments this when a level is first recorded with 3 stars.
		/// </summary>
		public int AchivMaxStarsLevels{
			get {
				_AchivMaxStarsLevels = PlayerPrefs.GetInt("AchivMaxStarsLevels", 0);
				return _AchivMaxStarsLevels;
			}
			set {
				PlayerPrefs.SetInt("AchivMaxStarsLevels", value);
				PlayerPrefs.Save();
			}
		}
		public int AchivLevelsWithoutHint{
			get {
				_AchivLevelsWithoutHint = PlayerPrefs.GetInt("AchivLevelsWithoutHint", 0);
				return _AchivLevelsWithoutHint;
			}
			set {
				PlayerPrefs.SetInt("AchivLevelsWithoutHint", value);
				PlayerPrefs.Save();
			}
		}
		public int AchivLevelsWithoutBlackScreen{
			get {
				_AchivLevelsWithoutBlackScreen = PlayerPrefs.GetInt("AchivLevelsWithoutBlackScreen", 0);
				return _AchivLevelsWithoutBlackScreen;
			}
			set {
				PlayerPrefs.SetInt("AchivLevelsWithoutBlackScreen", value);
				PlayerPrefs.Save();
			}
		}
		#endregion
		
		/// <summary>
		/// ShowHintForLevel returns false for any level name in this list.
		/// </summary>
		private static List<string> HideHintList = new List<string>{ "fake_scene" };
		
		
		#region Standard Unity methods
		void Awake(){
			// Only ever clears the flag; in debug builds it is left as set elsewhere.
			if(!Debug.isDebugBuild){
				isDebugBuild = false;
			}
			// Wipes all saved progress and settings before anything reads them, so the counters
			// that follow start from their defaults.
			if(ForceFirstLaunch){
				NortevikUtils.NortevikDebugOut("NORTEVIK AppController : ForceFirstLaunch - userPrefs DeleteAll");
				PlayerPrefs.DeleteAll();
				PlayerPrefs.Save();
			}
			// Published before the components are cached, so code that runs from here on can reach
			// this instance.
			Instance = this;
			
			_GUIParams 		= gameObject.GetComponent<GUIParameters>();
			
			_model 			= new AppModel();
			
			_TAGsManager 	= gameObject.GetComponent<TAGsManager>();
			_nortevikPurchasing 	= gameObject.GetComponent<NortevikPurchasing>();
			_AudioManager 	= gameObject.GetComponent<AudioManager>();
			_ADsManager 	= gameObject.GetComponent<ADsManager>();
			
			
			//Upd number of user launches
			SessionCount += 1;
			
			// Together with the reset below, these session flags start fresh on every launch.
			ShouldShowShopOnLoad = false;
			
			// Resets the rate-dialog counter, so the threshold in CheckRateDialog counts only
			// levels played in this session.
			PlayedLevelsRateCount = 0;

			// From here on, each scene load calls OnSceneWasLoaded on this instance.
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneWasLoaded;

			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : Awake end");
		}

		// Use this for initialization
		void Start () {
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : Start");

			// Keeps this object, its cached components and its sceneLoaded subscription alive
			// across scene changes.
			DontDestroyOnLoad(this.gameObject);

			NortevikUtils.NortevikDebugOut("NORTEVIK Fabric Initialize on start");
			// Crash reporting is started here and again on each resume in OnApplicationPause.
			Fabric.Runtime.Fabric.Initialize();

			// Call StartInit(...) first then call any other setup methods afterwards.
			OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID").
				HandleNotificationOpened(HandleNotificationOpened).
				EndInit();
			
			// Show an alert box to the user when a push notification comes in
			// if the notification comes in when the user is in your app.
			// * Set to None to hide the alert and sound/vibrate.
			// * Set to Notification to show just the alert.
			// * Set to InAppAlert to show an alert box with a 'Close' and 'View' button to let the user decide what to do.
			OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
		}
		
		/// <summary>
		/// On success, recomputes whether all levels are open; on failure, stores CancelAutoGPGS =
		/// 1 and saves it.
		/// </summary>
		void onProcessAuthentication(bool success) {
			NortevikUtils.NortevikDebugOut("NORTEVIK : GPGS : onProcessAuthentication | success = " + success);
			if (success) {
				OpenAllLevels = ShouldOpenAllLevels();
				NortevikUtils.NortevikDebugOut("NORTEVIK : AppController : onProcessAuthentication | ShouldOpenAllLevels = " + OpenAllLevels);
			}
			else{
				NortevikUtils.NortevikDebugOut("NORTEVIK : GPGS : set `CancelAutoGPGS`");
				PlayerPrefs.SetInt("CancelAutoGPGS", 1);
				PlayerPrefs.Save();
			}
		}

		// Update is called once per frame
		void Update () {
			// The Escape key stands for the Android Back button and is polled once per frame.
			checkAndroidButtonsPress();
		}

		static void HandleNotificationOpened(OSNotificationOpenedResult result)
		{

		}

		void OnSceneWasLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) {
			// Reads the active scene rather than the scene argument, so with additive loads the
			// index is that of the active scene.
			int levelIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : OnLevelWasLoaded - " + levelIndex);

			#region Analytics
			String eventName = "Scene loaded";
			Dictionary<String , object> eventLevelParameters = new Dictionary<String , object>();
			eventLevelParameters.Add("location", levelIndex);
			// Reports the count saved under "FindGame" plus the build index, or 0 if that key was
			// never set.
			eventLevelParameters.Add("Pass count", PlayerPrefs.GetInt("FindGame" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex));
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventLevelParameters);
			
			
			String eventNameA = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;			
			Dictionary<String , object> eventLevelParametersA = new Dictionary<String , object>();
			eventLevelParametersA.Add("LocationIndex", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
			eventLevelParametersA.Add("Pass count", PlayerPrefs.GetInt("FindGame" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex));
			Fabric.Answers.Answers.LogLevelStart(eventNameA, eventLevelParametersA);
			#endregion

			// Each loaded scene needs an object named EventSystem, because its component is used
			// here without a null check.
			GameObject eventSystem = GameObject.Find("EventSystem");
			UnityEngine.EventSystems.EventSystem scroller = eventSystem.GetComponent<UnityEngine.EventSystems.EventSystem>(); 
			// A touch must move 20 pixels before it counts as a drag, so small finger jitter on
			// scroll views still registers as a tap.
			scroller.pixelDragThreshold = 20;

			// Stops the spinner that MoveToLevel starts before a load.
			Handheld.StopActivityIndicator ();

			trickCounter = 0;
			// Recomputed on every scene except index 0; once it is true it stays true, because
			// ShouldOpenAllLevels returns early on the current value.
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0){
				OpenAllLevels = ShouldOpenAllLevels();
			}
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : OnLevelWasLoaded | OpenAllLevels == " + OpenAllLevels.ToString());
			
			String levelName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			// In the main menu the level carousel is scrolled to the last played level.
			if(levelName.Equals("MainMenu")){
				GameObject goToScrollView = GameObject.Find("SelectLevelScrollView");
				if(null != goToScrollView){
					CoverFlowScroll coverFlow = goToScrollView.GetComponent<CoverFlowScroll>();
					if(coverFlow != null){
						// Carousel buttons sit 2 below build indices, e.g. last played scene 5
						// scrolls to button 3; when the last played level is the scene at count
						// minus 2, it scrolls back to button 0 instead.
						if (LastPlayedGameLevel == UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings - 2){
							coverFlow.GoToButton(0);
						} else {
							coverFlow.GoToButton(LastPlayedGameLevel - 2);
						}
					}
				}
			}
			else {
				//if this is gameplay
				if(levelIndex >= 2 && levelIndex != UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings - 1){
					FoundStandItem = 0;						//that mean that we should pick new item when game restarted
					
					// Build indices 0, 1 and the last one are not treated as gameplay, so they
					// never become the last or highest played level.
					LastPlayedLevel = levelIndex;
					LastPlayedGameLevel = levelIndex;
					
					if(levelIndex > MaxPlayedLevel) {
						MaxPlayedLevel = levelIndex;
					}
				}
			}



			//show zoom info on first launch
			if(levelIndex == 2 && !(PlayerPrefs.HasKey("ZoomInfoWasShown"))){
				// On the first visit to scene 2, taps are not counted against the player while the
				// zoom info is shown; the key then makes later visits take the branch below.
				if(GameLogicFind.Instance != null){
					GameLogicFind.Instance.ignoreClickCounting = true;
				}
				if(GameLogicFindPair.Instance != null){
					GameLogicFindPair.Instance.ignoreClickCounting = true;
				}
				
				// No Save follows, so the flag reaches disk at the next PlayerPrefs.Save call.
				PlayerPrefs.SetInt ("ZoomInfoWasShown", 1);
			}
			else if (levelIndex == 2 && PlayerPrefs.HasKey("ZoomInfoWasShown")){
				// GameObject.Find returns only active objects, and the result is used without a
				// null check, so scene 2 must contain an active ZoomInfoPanel.
				GameObject zoomSuggestPanel = GameObject.Find("ZoomInfoPanel");
				zoomSuggestPanel.SetActive(false);
			}


			// An interstitial is preloaded only for gameplay scenes, and only while the player has
			// not unlocked the no-ads feature.
			if(levelIndex > 1 && levelIndex != UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings - 1
			   && null != ADsManager
			   && Instance.nortevikPlayer.FeatureUnlockNoAds == false){

				ADsManager.RequestInterstitialHighAd ();
			}
			else{
				NortevikUtils.NortevikDebugOut("NORTEVIK AppController : no ADs need to load");
			}


			// Each step looks up its objects by name and does nothing if they are missing, so
			// scenes without them are unaffected.
			this.TryRecolorTextMessage();

			FixZooming();
			
			// Phones get an initial zoom from GUIParameters; tablets keep the canvas scale as
			// loaded.
			if(!Instance.GUIParams.IsTablet){
				this.TryToReZoom();
			}

			// Score and multiplier start fresh on every scene.
			cleanUps();
			
			
			DebugChecks();
		}

		void OnApplicationPause(bool pauseStatus) {
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : OnApplicationPause = " + pauseStatus.ToString());
			// Runs only on resume, not when the app is paused.
			if (!pauseStatus){
				NortevikUtils.NortevikDebugOut("NORTEVIK Fabric Initialize on unpause");
				Fabric.Runtime.Fabric.Initialize();
			}
		}

		/// <summary>
		/// Every lookup is null-checked, so only scenes with a FirstScreen object whose "Down"
		/// child holds a Text are changed.
		/// </summary>
		void TryRecolorTextMessage(){
			GameObject firstScreen = GameObject.Find("FirstScreen");
			if(null != firstScreen){
				Transform downPart = firstScreen.transform.Find("Down");
				if(null != downPart){
					Text textOnScreen = downPart.gameObject.GetComponentInChildren<Text>();
					if(null != textOnScreen){
						textOnScreen.color = Instance.GUIParams.TextParams.DefaultTextColor;
						textOnScreen.resizeTextForBestFit = true;
						textOnScreen.verticalOverflow = VerticalWrapMode.Truncate;
						// Best-fit sizing keeps the text between 10 and 40 points and truncates
						// anything that still overflows vertically.
						textOnScreen.resizeTextMinSize = 10;
						textOnScreen.resizeTextMaxSize = 40;	
						
						Outline outline = textOnScreen.gameObject.AddComponent<Outline>();
						// Black at alpha 128/255, about half opacity, offset one unit right and
						// one unit down.
						outline.effectColor = new Color(0f, 0f, 0f, 128f/255f);
						outline.effectDistance = new Vector2(1f, -1f);
						outline.useGraphicAlpha = true;	
					}
				}
			}	   
		}

		void TryToReZoom(){
			GameObject zoomableCanvas = GameObject.Find("LevelCanvas");
			if(null != zoomableCanvas){
				ZoomCanvas zoomCanvasController = zoomableCanvas.GetComponent<ZoomCanvas>();
				if(zoomCanvasController != null){
					// Sets the canvas scale to the phone starting value from GUIParameters, if the
					// scene has a LevelCanvas with a ZoomCanvas.
					zoomCanvasController.SetScaleFactor(GUIParams.PhoneLevelInitScale);
				}
			}
		}

		void FixZooming(){
			GameObject zoomableCanvas = GameObject.Find("LevelCanvas");
			if(zoomableCanvas == null)
				return;
			ScrollRect zoomableCanvasScroll = zoomableCanvas.GetComponent<ScrollRect>();
				
			if(zoomableCanvasScroll != null){
				// Clamped movement stops content being dragged past its edges, and a deceleration
				// rate of 0.02 keeps only 2% of the scroll speed per second, so inertia dies out
				// fast.
				zoomableCanvasScroll.movementType = ScrollRect.MovementType.Clamped;
				zoomableCanvasScroll.inertia = true;
				zoomableCanvasScroll.decelerationRate = 0.02f;
			}
		}
		void cleanUps(){
			ScoreValue = 0;
			// Score returns to 0 and the multiplier to 1.
			ScoreMultiplierValue = 1;
		}
		
		void DebugChecks() {
		}
		
		void checkAndroidButtonsPress(){
			if(Input.GetKeyDown(KeyCode.Escape)){
			    NortevikUtils.NortevikDebugOut("NORTEVIK AppController : checkAndroidButtonsPress - Android \"Back\" button pressed");
			    // Open dialogs are closed first, then the game buttons panel, when present,
			    // handles the same press.
			    closeDialogsIfNeeded();
				if(null != GameButtonsPanel.Instance){
					GameButtonsPanel.Instance.HandleAndroidBackButtonPress();
				}
			}
		}
		#endregion
		
		
		
		public void DisplayDialog(string title, string info){
			// Needs a DialogCanvas in the scene and a DialogPrefab with a DialogPanelManager, as
			// neither lookup is null-checked.
			GameObject imgdialogPrefab = Instantiate(DialogPrefab) as GameObject;
			// The name "Dialog" is what closeDialogsIfNeeded searches for under DialogCanvas.
			imgdialogPrefab.name = "Dialog";
			// SetParent keeps world position here, so position, offsets and scale are reset
			// afterwards to make the dialog fill the canvas.
			imgdialogPrefab.transform.SetParent(GameObject.Find("DialogCanvas").transform);
			imgdialogPrefab.GetComponent<RectTransform>().localPosition = Vector3.zero;
			imgdialogPrefab.GetComponent<RectTransform>().offsetMax = Vector2.zero;
			imgdialogPrefab.GetComponent<RectTransform>().offsetMin = Vector2.zero;
			imgdialogPrefab.GetComponent<RectTransform>().localScale = Vector3.one;
			
			imgdialogPrefab.GetComponent<DialogPanelManager>().SetDialog(title, info);
		}

		public void closeDialogsIfNeeded(){
			GameObject dialogCanvas = GameObject.Find ("DialogCanvas");
			
			if(null != dialogCanvas){
				Transform dialog = dialogCanvas.transform.Find("Dialog");
				// Transform.Find also finds inactive children, so activeSelf decides whether the
				// dialog is really open before it is closed through its own manager.
				if(null != dialog && dialog.gameObject.activeSelf){
					dialog.gameObject.GetComponent<DialogPanelManager>().OkButton();
				}

				Transform shop = dialogCanvas.transform.Find("Shop");
				if(null != shop && shop.gameObject.activeSelf){
					shop.gameObject.GetComponent<ShopPanelManager>().CloseDialog();
				}

				Transform rateDialog = dialogCanvas.transform.Find("RateDialog");
				if(null != rateDialog && rateDialog.gameObject.activeSelf){
					rateDialog.gameObject.GetComponent<RatePanelManager>().CloseDialog();
				}
			}

			//main menu dialogs
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("MainMenu")) {

				// GameObject.Find returns only active objects, so a Shop found here is already
				// open and is closed without another check.
				GameObject shopPanel = GameObject.Find ("Shop");
				if(null != shopPanel){
					shopPanel.GetComponent<ShopPanelManager>().CloseDialog();
				}
				
				GameObject soundsPanel = GameObject.Find ("OptionsBox");
				if(null != soundsPanel){
					if(soundsPanel.activeSelf){
						soundsPanel.SetActive(false);
					}
				}
				
				GameObject aboutPanel = GameObject.Find ("StoryDialog");
				if(null != aboutPanel){
					if(aboutPanel.activeSelf){
						aboutPanel.SetActive(false);
					}
				}
			}
		}
	
		/// <summary>
		/// -1 marks that no frame rate has been saved yet.
		/// </summary>
		private int savedTargetFrameRate = -1;
		/// <summary>
		/// Restored on refocus; this starting value is used only if focus returns before it was
		/// ever lost.
		/// </summary>
		private float savedFixedDeltaTime = 0.05f;
		
		void OnApplicationFocus(bool focusStatus) {
			//why:
			//OnApplicationPause(bool focusStatus) sometimes couldnt call
			
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : OnApplicationFocused = " + focusStatus.ToString());
			
			string testPrefsKey = "NortevikTestPrefs";
			// Writes 3 once and reads it back, logging an error if PlayerPrefs does not
			// round-trip; after the first success the key exists and the check is skipped.
			if(!PlayerPrefs.HasKey(testPrefsKey)){
				PlayerPrefs.SetInt(testPrefsKey, 3);
				PlayerPrefs.Save();
				int testVal = PlayerPrefs.GetInt(testPrefsKey, 0);
				if(testVal != 3){
					NortevikUtils.NortevikDebugError("NORTEVIK : ERROR : PlayerPrefs doesn't work");
				}
			}
			
			if(focusStatus){
				//unpause events
				if(savedTargetFrameRate > 1){
					Application.targetFrameRate = savedTargetFrameRate;
				}
				else{
					Application.targetFrameRate = 30;
				}
				// Undoes the pause below: time runs again and the physics step returns to its
				// saved length.
				Time.timeScale = 1.0f;
				Time.fixedDeltaTime = savedFixedDeltaTime;
				
			}
			else{
				//pause events
				savedTargetFrameRate = Application.targetFrameRate;
				// Drops to 1 frame per second while the app is out of focus.
				Application.targetFrameRate = 1;
				
				savedFixedDeltaTime = Time.fixedDeltaTime;
				// With the default 0.02 this becomes 0.4; timeScale 0 then freezes game time until
				// focus returns.
				Time.fixedDeltaTime = 20 * savedFixedDeltaTime; // <<< this is hack to avoid fps drop after resume
				Time.timeScale = 0.0f;
			}
			
			NortevikUtils.NortevikDebugOut("NORTEVIK : timeScale = " + Time.timeScale.ToString());
			NortevikUtils.NortevikDebugOut("NORTEVIK : fixedDeltaTime = " + Time.fixedDeltaTime.ToString());
		}
		
		public void CheckRateDialog(){
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : CheckRateDialog");
			
			int ScenesBetweenRateDialog = 3;
			// TryParse sets the out value to 0 on failure, so the default of 3 is assigned again
			// when the TAG value is missing or not a number.
			if(!int.TryParse(this.TAGsManager.getTAGsValue(global::TAGsManager.feature_ScenesBetweenRateDialog), out ScenesBetweenRateDialog)){
				NortevikUtils.NortevikDebugWarning("NORTEVIK AppController : CheckRateDialog | feature_ScenesBetweenRateDialog is empty");
				ScenesBetweenRateDialog = 3; 
			}
			
			// Opens only while the player has not rated and the counter has reached the threshold;
			// the counter is zeroed so the next prompt waits for a full interval again.
			if(PlayerRatedGame == 0 && PlayedLevelsRateCount >= ScenesBetweenRateDialog){
				NortevikUtils.NortevikDebugOut("NORTEVIK AppController : CheckRateDialog - Open");
				PlayedLevelsRateCount = 0;
				
				// An existing RateDialog is reused; otherwise one is created from the prefab.
				GameObject rateDialog = GameObject.Find("RateDialog");
				if(null == rateDialog){
					rateDialog = Instantiate(RateDialogPrefab) as GameObject;
					rateDialog.name = "RateDialog";
					GameObject dialogCanvas = GameObject.Find ("DialogCanvas");
					if(null != dialogCanvas){
						// Keeps local layout on parenting, then stretches the dialog over the
						// whole canvas; without a DialogCanvas the dialog stays unparented.
						rateDialog.transform.SetParent(dialogCanvas.transform, false);
						
						rateDialog.GetComponent<RectTransform>().anchorMin = new Vector2(0.0f, 0.0f);
						rateDialog.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f, 1.0f);
						rateDialog.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
					}
				}
				rateDialog.GetComponent<RatePanelManager>().OpenRateDialog();
			}
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : CheckRateDialog - return");
		}

		
		#region level stats methods
		
		/// <summary>
		/// Sticky once true; otherwise true only when the openAllScenes TAG equals "YES" exactly,
		/// so "yes" or a missing value gives false.
		/// </summary>
		public bool ShouldOpenAllLevels(){
			if(OpenAllLevels){
				return true;
			}
			String value = Instance.TAGsManager.getTAGsValue(global::TAGsManager.openAllScenes);
			if(value != null){
				if(value.Equals("YES")){
					return true;
				}
			}
			return false;
		}

		public static void IgnoreClicking(bool value) {
			if(GameLogicFind.Instance != null){
				Debug.Log("Ignore Clicking Find: " + value);
				GameLogicFind.Instance.ignoreClickCounting = value;
			}
			if(GameLogicFindPair.Instance != null){
				Debug.Log("Ignore Clicking FindPair: " + value);
				GameLogicFindPair.Instance.ignoreClickCounting = value;
			}
			if (GameLogicDifference.Instance != null) {
				Debug.Log("Ignore Clicking Difference: " + value);
				// In the difference game the flag lives on the DifferenceTimer component rather
				// than on the game logic.
				GameLogicDifference.Instance.gameObject.GetComponent<DifferenceTimer> ().ignoreClickCounting = value;
			}
		}
		
		public static void SetMaxPlayedItemsCountForLevel(int levelNum, int maxPlayedItemsCount){
			// The key embeds the level number, e.g. level 3 uses "MaxPlayedItemsCount_3".
			string levelMaxPlayedItemsCount = "MaxPlayedItemsCount_"+levelNum.ToString();
			
			PlayerPrefs.SetInt(levelMaxPlayedItemsCount, maxPlayedItemsCount);
			PlayerPrefs.Save();
		}
		
		public static int GetMaxPlayedItemsCountForLevel(int levelNum){
			string levelMaxPlayedItemsCount = "MaxPlayedItemsCount_"+levelNum.ToString();
			
			// -1 means no maximum was ever stored for this level.
			return PlayerPrefs.GetInt(levelMaxPlayedItemsCount, -1);
		}
		
		public static int GetPlayedItemsCountForLevel(int levelNum){
			string PlayedItemsCount = "PlayedItemsCount_"+levelNum.ToString();
			return PlayerPrefs.GetInt(PlayedItemsCount, 0);
		}

		public static void SetPlayedItemsForLevel(int levelNum, List<string> listOfItemsNames){
			string levelPlayedItems = "PlayedItems_"+levelNum.ToString();
			
			StringBuilder ret = new StringBuilder();
			// Each name is followed by a comma, e.g. ["cup", "key"] is stored as "cup,key,"; a
			// name that holds a comma would split into two on reading.
			for(int i = 0; i < listOfItemsNames.Count; i++){
				ret.Append(listOfItemsNames[i] + ",");
			}
			
			string playedItems = ret.ToString();
			Debug.Log("saved played items: " + playedItems);
			
			PlayerPrefs.SetString(levelPlayedItems, playedItems);
			
			
			string PlayedItemsCount = "PlayedItemsCount_"+levelNum.ToString();
			// The count is stored under its own key, so GetPlayedItemsCountForLevel does not need
			// to parse the list.
			PlayerPrefs.SetInt(PlayedItemsCount, listOfItemsNames.Count);
			
			
			PlayerPrefs.Save();
		}
		
		public static List<string> GetPlayedItemsForLevel(int levelNum){
			List<string> ret = new List<string>();
			
			string levelPlayedItems = "PlayedItems_"+levelNum.ToString();
			if(PlayerPrefs.HasKey(levelPlayedItems)){
				string items = PlayerPrefs.GetString(levelPlayedItems);
				// RemoveEmptyEntries drops the empty piece after the trailing comma, e.g.
				// "cup,key," reads back as cup and key.
				string[] itemsArray = items.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
				ret.AddRange(itemsArray);
			}

			return ret;
		}
		
		public static void SetStarsForLevel(int levelNum, int stars){
			// A missing key reads as 0 stars.
			int storedStars = PlayerPrefs.GetInt ("Stars_L" + levelNum.ToString ());
			// The achievement counts a level the first time 3 stars are recorded, e.g. stored 2
			// and new 3 adds one, stored 3 and new 3 adds nothing.
			if (storedStars != 3 && stars == 3)
				Instance.AchivMaxStarsLevels++;
			// Stars only ever go up; a worse result leaves the stored value unchanged.
			if(storedStars < stars){
				PlayerPrefs.SetInt("Stars_L" + levelNum.ToString(), stars);
				PlayerPrefs.Save();
			}
		}

		public static int GetStarsForLevel(int levelNum){
			return PlayerPrefs.GetInt ("Stars_L" + levelNum.ToString());
		}
		
		public static bool ShowHintForLevel(string levelName){
			if(HideHintList.Contains(levelName)){
				return false;
			}
			return true;
		}


		/// <summary>
		/// Keyed by the names from GetLevelNameByIndex, so indices 1 to 12 each get one entry under
		/// a distinct name.
		/// </summary>
		public static Dictionary<String, LevelParameters> LevelsData = new Dictionary<String, LevelParameters>{
			{GetLevelNameByIndex(1), new LevelParameters(11000, -1, 1000, 10)},
			{GetLevelNameByIndex(2), new LevelParameters(10000, -1, 1000, 10)},
			{GetLevelNameByIndex(3), new LevelParameters(13000, -1, 1000, 10)},
			{GetLevelNameByIndex(4), new LevelParameters(10000, -1, 2000, 5)},
			{GetLevelNameByIndex(5), new LevelParameters(13000, -1, 1000, 10)},
			{GetLevelNameByIndex(6), new LevelParameters(10000, -1, 1000, 10)},
			{GetLevelNameByIndex(7), new LevelParameters(13000, -1, 1000, 10)},
			{GetLevelNameByIndex(8), new LevelParameters(10000, -1, 1000, 10)},
			{GetLevelNameByIndex(9), new LevelParameters(11000, -1, 1000, 10)},
			{GetLevelNameByIndex(10), new LevelParameters(10000, -1, 1000, 10)},
			{GetLevelNameByIndex(11), new LevelParameters(12000, -1, 1000, 10)},
			{GetLevelNameByIndex(12), new LevelParameters(10000, 100, -1, 10)}
		};



		public static LevelParameters getLevelParameters(String levelName) {
			LevelParameters ret = null;
			// An unknown name logs an error and returns parameters of all -1, so callers never
			// receive null.
			if(!LevelsData.TryGetValue(levelName, out ret)){
				NortevikUtils.NortevikDebugError("NORTEVIK AppController : getLevelParameters failed to load params for level \"" + levelName + "\"");
				ret = new LevelParameters(-1, -1, -1, -1);
			}

			return ret;

		}

		#endregion
		
		public static string GetLevelNameByIndex(int index){
			string ret = null;
			
			// Any index outside 1 to 12, e.g. 0 or 13, falls to the default and gets "Room", the
			// same as index 1.
			switch (index) {
			case 1:
				ret = "Room";
				break;
			case 2:
				ret = "Garden";
				break;
			case 3:
				ret = "Wagon";
				break;
			case 4:
				ret = "Forrest";	
				break;
			case 5:
				ret = "Deep";
				break;
			case 6:
				ret = "Shop";
				break;
			case 7:
				ret = "Forrest2";
				break;
			case 8:
				ret = "Round";
				break;
			case 9:
				ret = "Castle";
				break;
			case 10:
				ret = "Sky";
				break;
			case 11:
				ret = "Dinner";
				break;
			case 12:
				ret = "Puzzle";
				break;
			default:
				ret = "Room";
				break;
			}
			
			return ret;
		}
		
		public void MoveToLevel(int levelNum, bool tryToShowAds){
			// Going to scene 1 from any scene but index 0 fades from the background track to the
			// menu track, if they differ.
			if (levelNum == 1 && UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex != 0) {
				
				if (Instance.AudioManager.BackgroundSource.clip != null && Instance.AudioManager.BackgroundSource.clip.name != Instance.AudioManager.MenuSource.clip.name) {
					this.AudioManager.fadeOut (AudioManager.BackgroundSource, 1f, 0f);
					this.AudioManager.fadeIn (AudioManager.MenuSource, 2f, 0f);
				}
			} else {
			
				// Otherwise music comes from the gamemap XML, but only if a scene exists after the
				// target index.
				if (levelNum + 1 < UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings) {
				
					var levelMapCharter = (TextAsset)Resources.Load ("Images/Map/gamemap", typeof(TextAsset));
				
					if (null != levelMapCharter) {
						XmlDocument charterXML = new XmlDocument ();
						try {
							charterXML.LoadXml (levelMapCharter.text);
						} catch (Exception) {
						}
					
					
						XmlNodeList levels = charterXML.GetElementsByTagName ("location");
					
						Debug.Log (levels.Count);
						// Location elements are taken in document order, with the first one
						// matching build index 2, e.g. levelNum 5 uses the fourth location.
						XmlNode currentLevel = levels [levelNum - 2];
						XmlAttribute attribute1 = currentLevel.Attributes ["sound"];
						if (attribute1 != null) {
						
							// Turns the attribute into a Resources path, e.g. "forest.mp3" becomes
							// "Sounds/forest", and keeps that path under BackgroundSourceClip.
							string sound = "Sounds/" + attribute1.Value.Replace (".mp3", string.Empty);
							PlayerPrefs.SetString ("BackgroundSourceClip", sound);
							Instance.AudioManager.BackgroundSource.clip = Resources.Load<AudioClip> (sound);
						
							// Fades only when the new clip differs from the menu clip by name.
							if (Instance.AudioManager.BackgroundSource.clip.name != Instance.AudioManager.MenuSource.clip.name) {
								Debug.Log ("load music form " + sound);
								this.AudioManager.fadeOut (AudioManager.MenuSource, 1f, 0f);
								this.AudioManager.fadeIn (AudioManager.BackgroundSource, 2f, 0f);
							}
						
						}
					
					
					}	
				
				}
			}

			// Counted on every call, including calls that end at a bonus dialog without loading.
			Instance.ScenesPlayedFromLastAD++;
			
			UnityEngine.Handheld.StartActivityIndicator();
			// Saved for helperDispatchedLoadLevel, which loads this value after an ad closes.
			_levelToLoad = levelNum;
			
			// Three one-off dialogs gate leaving scenes 4, 7 and 14, only on the two store
			// sub-platforms and only until their PlayerPrefs key is set; once a gate applies, the
			// method returns without the ad path.
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 4 &&
			   !PlayerPrefs.HasKey("isInstantHintBonusShown")
			   ){
				if(Instance.subPlatform.Equals(AndroidSubPlatform.GooglePlay)
				   || Instance.subPlatform.Equals(AndroidSubPlatform.SamsungGalaxyApps)){
					// The hint bonus is skipped and the level loaded directly if the player
					// already owns fast hints, is heading to scene 1, or the dialog is already
					// open.
					if(nortevikPlayer.FeatureFastHint == false
					   && levelNum != 1
					   && GameObject.Find("InstantHintBonusDialog") == null
					   ){
						
						//Mark dialog has been shown already
						PlayerPrefs.SetInt ("isInstantHintBonusShown", 1);
						
						//Initialize it
						GameObject imgdialogPrefab = Instantiate(hintBonusPanelPrefab) as GameObject;
						// When the dialog is shown no scene is loaded here; the key was set first,
						// so the dialog does not appear again.
						imgdialogPrefab.name = "InstantHintBonusDialog";
						imgdialogPrefab.transform.SetParent(GameObject.Find("DialogCanvas").transform);
						imgdialogPrefab.GetComponent<RectTransform>().offsetMin = Vector2.zero;
						imgdialogPrefab.GetComponent<RectTransform>().offsetMax = Vector2.zero;
						imgdialogPrefab.GetComponent<RectTransform>().localScale = Vector3.one;
						
						//Analytics
						String eventName = "Open InstantHintBonus dialog";
						Dictionary<String , object> eventLevelParameters = new Dictionary<String , object>();
						eventLevelParameters.Add("location", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventLevelParameters);
						
						String eventNameA = "Open InstantHintBonus dialog";
						Dictionary<String , object> eventLevelParametersA = new Dictionary<String , object>();
						eventLevelParametersA.Add("LocationName", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
						eventLevelParametersA.Add("LocationIndex", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
						Fabric.Answers.Answers.LogCustom(eventNameA, eventLevelParametersA);
					}
					else{
						Instance.SafeApplicationLoadLevel(levelNum);
					}
					
					return;
				}
			}
			

			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 7 &&
			   !PlayerPrefs.HasKey("isPhotoHintBonusShown")
			   ){
				if(Instance.subPlatform.Equals(AndroidSubPlatform.GooglePlay)
				   || Instance.subPlatform.Equals(AndroidSubPlatform.SamsungGalaxyApps)){
					// Same one-off pattern as the hint bonus, without the fast-hint ownership
					// check.
					if(GameObject.Find("PhotoHintBonusDialog") == null
					   && levelNum != 1
					   ){
						
						//Mark dialog has been shown already
						PlayerPrefs.SetInt ("isPhotoHintBonusShown", 1);
						
						//Initialize it
						GameObject imgdialogPrefab = Instantiate(hintBonusPanelPrefab) as GameObject;
						imgdialogPrefab.name = "PhotoHintBonusDialog";
						imgdialogPrefab.transform.SetParent(GameObject.Find("DialogCanvas").transform);
						imgdialogPrefab.GetComponent<RectTransform>().offsetMin = Vector2.zero;
						imgdialogPrefab.GetComponent<RectTransform>().offsetMax = Vector2.zero;
						imgdialogPrefab.GetComponent<RectTransform>().localScale = Vector3.one;

						//Analytics
						String eventName = "Open PhotoHintBonus dialog";
						Dictionary<String , object> eventLevelParameters = new Dictionary<String , object>();
						eventLevelParameters.Add("location", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventLevelParameters);

						String eventNameA = "Open PhotoHintBonus dialog";
						Dictionary<String , object> eventLevelParametersA = new Dictionary<String , object>();
						eventLevelParametersA.Add("LocationName", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
						eventLevelParametersA.Add("LocationIndex", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
						Fabric.Answers.Answers.LogCustom(eventNameA, eventLevelParametersA);
					}
					else{
						Instance.SafeApplicationLoadLevel(levelNum);
					}
					
					return;
				}
			}
			
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 14 &&
			   !PlayerPrefs.HasKey("isLastDialogShown")
			   ){
				if(Instance.subPlatform.Equals(AndroidSubPlatform.GooglePlay)
				   || Instance.subPlatform.Equals(AndroidSubPlatform.SamsungGalaxyApps)){
					Debug.Log("Want to show last dialog");
					// Same pattern again, checking only that the dialog is not already open.
					if(GameObject.Find("LastDialog") == null){
						Debug.Log("... and try it");
						//Mark dialog has been shown already
						PlayerPrefs.SetInt ("isLastDialogShown", 1);
						
						//Initialize it
						GameObject imgdialogPrefab = Instantiate(hintBonusPanelPrefab) as GameObject;
						imgdialogPrefab.name = "LastDialog";
						imgdialogPrefab.transform.SetParent(GameObject.Find("DialogCanvas").transform);
						imgdialogPrefab.GetComponent<RectTransform>().offsetMin = Vector2.zero;
						imgdialogPrefab.GetComponent<RectTransform>().offsetMax = Vector2.zero;
						imgdialogPrefab.GetComponent<RectTransform>().localScale = Vector3.one;
						
						//Analytics
						String eventName = "Open LastDialog dialog";
						Dictionary<String , object> eventLevelParameters = new Dictionary<String , object>();
						eventLevelParameters.Add("location", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventLevelParameters);
						
						String eventNameA = "Open LastDialog dialog";
						Dictionary<String , object> eventLevelParametersA = new Dictionary<String , object>();
						eventLevelParametersA.Add("LocationName", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
						eventLevelParametersA.Add("LocationIndex", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
						Fabric.Answers.Answers.LogCustom(eventNameA, eventLevelParametersA);
					}
					else{
						Debug.Log("... but cant");
						Instance.SafeApplicationLoadLevel(levelNum);
					}
					
					return;
				}
			}
			
			if (tryToShowAds ) {
				// The close callback is set before the ad is shown, so the level loads once the ad
				// is dismissed.
				Instance.ADsManager.onCloseAction = () => {
					// Passes levelNum, but helperCallbackLoadLevel loads _levelToLoad, the target
					// of the latest MoveToLevel call.
					helperCallbackLoadLevel(levelNum);
				};
				Instance.ADsManager.NortevikShowInterstitial();
			} else {
				SafeApplicationLoadLevel(levelNum);
			}
			
		}
		
		void helperCallbackLoadLevel(int levelNum){
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : helperCallbackLoadLevel" + _levelToLoad);
			
			// The scene load is queued on the main-thread dispatcher, so it runs there even if the
			// ad callback arrives on another thread.
			UnityMainThreadDispatcher.Instance().Enqueue(helperDispatchedLoadLevel());
			
		}
		
		IEnumerator helperDispatchedLoadLevel(){
			NortevikUtils.NortevikDebugOut("NORTEVIK AppController : helperDispatchedLoadLevel" + _levelToLoad);
			// Loads _levelToLoad, not a value captured with the callback.
			SafeApplicationLoadLevel(_levelToLoad);
			yield return null;
		}
		
		void SafeApplicationLoadLevel(int levelNum){
			try{
				NortevikUtils.NortevikDebugWarning("NORTEVIK AppController : SafeApplicationLoadLevel" + levelNum);
				// Scene 1 and a repeat of the last played level load directly.
				if(levelNum == 1 || levelNum == Instance.LastPlayedGameLevel){
					UnityEngine.SceneManagement.SceneManager.LoadScene(levelNum);
				} else if (levelNum == UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings){
					Debug.Log("This was last playable level");
					UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
				} else {
					// Any other target goes through the LoadScreen scene after being recorded;
					// LastPlayedLevel ignores values below 2.
					LastPlayedLevel = levelNum;
					UnityEngine.SceneManagement.SceneManager.LoadScene("LoadScreen");
				}
			}
			catch(Exception e){
				NortevikUtils.NortevikDebugError("NORTEVIK AppController : SafeApplicationLoadLevel | can't load level " + levelNum);
				Debug.LogException(e, this);
				// Falls back to scene 1, but not when scene 1 itself failed, so a failed fallback
				// is not retried.
				if(levelNum != 1){
					NortevikUtils.NortevikDebugWarning("NORTEVIK AppController : SafeApplicationLoadLevel 1 instead");
					UnityEngine.SceneManagement.SceneManager.LoadScene(1);
				}
			}
		}
	}
}

using UnityEngine;
using UnityEngine.UI;
using Stores;

/// <summary>
/// Holds the game state. ActiveMenu decides which texts are refreshed and which menu actions are
/// accepted.
/// </summary>
public class GameEventsManager : MonoBehaviour {
	
	public ScoreHandler scoreHandler;
	public PlatformSpawner platformSpawner;
	public LightManager lightManager;
	public SoundsManager soundManager;
	public Leaderboard leaderboard;
	public GameControls gameControls;
	public Transform ballTransform;
	public Transform playerTransform;
	public Transform sphereTransform;
	public Transform platformsContainer;

	public Text gameplay_Score;
	public ColorFadeEffect gameplay_Score_FadeFX;
	public SpawnFromAboveEffect specialPointScoreEffect;
	
	public CameraSwitchMenuView cameraSwitchViewEffect;

	public ConstantFadeEffect menu_TapToPlay_ConstantFadeFX;
	public Text menu_specialScorePoints;
	public Text menu_gamesPlayedPoints;
	public Text menu_HighScorePoints;
	public SpawnFromAboveEffect shop_menu_SpawnFX;
	public SpawnFromAboveEffect shop_view_SpawnFX;
	public GameShop gameShop;
	public GameObject shopBall;

	public GameObject retry_Menu;
	public Text retry_ScorePoints;
	public Text retry_HighScorePoints;

	public SpawnFromAboveEffect Settings_MenuSpawnFX;

	public FadeGroupEffect main_Menu_FadeFX;
	public FadeGroupEffect retry_Menu_FadeFX;

	private string RoundsPlayedTempText;
	private string HighScoredTempText;
	
	// States -> 0 = Menu; 1 = InGame; 2 = Retry; 3 = Shop; 4 = Settings;
	public int ActiveMenu = 0;

	public bool debugStartGame = false;

	private Vector3 playerStartPos, playerStartRot;

	void Start () {

		// Movement uses Time.deltaTime, so this cap does not change game speed.
		Application.targetFrameRate = 60;

		gameplay_Score_FadeFX.TriggerFading(0,0,1f);

		// Main menu, Tap fade FX
		main_Menu_FadeFX.FadeAllElements(0,1,1f);


		// Send UI data to Text UI
		RoundsPlayedTempText = menu_gamesPlayedPoints.text;
		// The labels' editor text is kept as a prefix, so each frame appends the number to it
		// instead of to the previous result.
		HighScoredTempText = menu_HighScorePoints.text;

		// The start pose is later used to restore height, z offset and rotation on retry.
		playerStartPos = gameControls.transform.position;
		playerStartRot = gameControls.transform.eulerAngles;

		FacebookIntegration.ScreenChange("Main menu");
	}

	
	// Update is called once per frame
	void Update () {

		// Display text when in Menu
		if(ActiveMenu == 0){
			menu_gamesPlayedPoints.text = RoundsPlayedTempText + scoreHandler.GamesPlayed;
			menu_HighScorePoints.text = HighScoredTempText + scoreHandler.HighScore;
		}
		if(ActiveMenu == 1){
			gameplay_Score.text = scoreHandler.Score.ToString();
		}
		if(ActiveMenu == 2){
			retry_ScorePoints.text = scoreHandler.Score.ToString();
			retry_HighScorePoints.text = scoreHandler.HighScore.ToString();
		}
		// Special points are refreshed in every state.
		menu_specialScorePoints.text = scoreHandler.SpecialScore.ToString();

		// ---- TOUCH CONTROLS -----
		foreach (Touch touch in Input.touches) {
			// A tap only starts a game from the main menu, on its first frame, and not over a UI
			// element.
			if (ActiveMenu == 0 && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId) && touch.phase == TouchPhase.Began) {
				// StartGame sets ActiveMenu to 1, so other touches in the same frame fail the
				// check and only one game starts.
				StartGame();
				ActiveMenu = 1; // 1 = Game started
			}
		}

		// The flag clears itself, so it starts exactly one round.
		if (debugStartGame) {
			ActiveMenu = 1;
			StartGame();
			debugStartGame = false;
		}
	}


	/// <summary>
	/// Begins a round: fades the menu out and the score in, attaches the ball to the player and
	/// enables GameControls, which moves it.
	/// </summary>
	public void StartGame(){


		soundManager.Start_Sound();
		
		// Almacenamos el valor de estado "Juego empezado"
		ActiveMenu = 1;
		
		// Desvanecimiento del score
		gameplay_Score_FadeFX.TriggerFading(0,1, 3f);
		
		
		// Main menu, Tap fade FX
		main_Menu_FadeFX.FadeAllElements(1,0,3);
		
		// Tomo referencias y empiezo a mover el jugador
		ballTransform.parent = playerTransform;

		// Start moving character
		gameControls.enabled = true;
		
		// Detengo los eventos que estan en update de TapToPlayScript
		menu_TapToPlay_ConstantFadeFX.disableFading = true;
		
		
		// This toggle pairs with the one in ActivateRetryScreen. Any extra call would reverse the
		// slide direction.
		specialPointScoreEffect.OutIn = !specialPointScoreEffect.OutIn;
		// Games are counted when they start.
		scoreHandler.GamesPlayed_AddScore();
		FacebookIntegration.ScreenChange("Gameplay");
	}
	
	


	/// <summary>
	/// Accepted only during a round, so each loss runs this once before the state becomes 2.
	/// </summary>
	public void ActivateRetryScreen(){

		if (ActiveMenu != 1) {
			return;
		}

		AdController.instance.ShowVideoAd();
		print("fdsakjflaksjdfljl;k");

		leaderboard.reportScore(scoreHandler.Score);

		retry_Menu.SetActive(true);

		ActiveMenu = 2;
		
		
		// Sacamos continuación del TapToPlayCanvas
		specialPointScoreEffect.OutIn = !specialPointScoreEffect.OutIn;
		
		// Desvanecimiento del score
		gameplay_Score_FadeFX.TriggerFading(1,0, 3f);
		
		
		// Retry menu fade FX
		retry_Menu_FadeFX.FadeAllElements(0,1,1);
		FacebookIntegration.ScreenChange("Game over");
	}






	/// <summary>
	/// Only valid from the retry screen. Returns to the main menu and puts player, ball, platforms,
	/// score and light back.
	/// </summary>
	public void RetryGame(){

		if (ActiveMenu != 2) {
			return;
		}

		retry_Menu.SetActive(false);
		ActiveMenu = 0;


		// Main menu, Tap fade FX
		main_Menu_FadeFX.FadeAllElements(0,1,3);
		
		// Tap to play ConstantFade
		menu_TapToPlay_ConstantFadeFX.disableFading = false;
		menu_TapToPlay_ConstantFadeFX.disabledEffect = false;
		
		
		
		gameControls.death = false;
		gameControls.retryScreen = false;
		gameControls.Ball_Jump = false;
		gameControls.Ball_Ground = true;
		// GameControls stays off until the next StartGame.
		gameControls.enabled = false;
		gameControls.targetEulerRotation = Vector3.zero;
		gameControls.transform.eulerAngles = Vector3.zero;
		
		gameControls.currentPlatform.ForceReset();
		
		
		
		Vector3 playerPos = gameControls.transform.position;
		playerPos.y = playerStartPos.y;
		// The player is placed relative to the current platform, just reset, so the next round
		// begins there, with or without a jump. For example, platform z 40 and start z -2 give 38.
		playerPos.z = gameControls.currentPlatform.transform.position.z + playerStartPos.z;
		gameControls.transform.position = playerPos;
		
		Vector3 ballPos = ballTransform.localPosition;
		ballPos.x = 0;
		ballPos.y = gameControls.Ball_DownPosition;
		ballTransform.localPosition = ballPos;
		// The ball stays detached until StartGame attaches it again.
		ballTransform.parent = null;
		
		gameControls.rotatingBallEffect.enabled = false;
		
		// Resetear la rotación del personaje.
		gameControls.transform.eulerAngles = playerStartRot;


		// Destruyo todos los objetos que tengan esta etiqueta.
		GameObject[] List = GameObject.FindGameObjectsWithTag("SpecialPoint");
		// Clears every object tagged SpecialPoint left from the round.
		for(int i = 0; i < List.Length; i++){
			Destroy(List[i]);
			List[i].SetActive(false);
		}
		
		gameControls.RespawnFromCurrent();
		// Reiniciar Score
		scoreHandler.Score = 0;
		scoreHandler.ColorChangeValue = 0; // Contador para activar nuevos skyboxes
		
		
		// Reset Light
		lightManager.ResetColorToOriginal();
		
	}
	
	
	public void RateGame() {
		// Rating and sharing are only offered from the main menu or the retry screen.
		if (ActiveMenu == 0 || ActiveMenu == 2) {
			Application.OpenURL(platformSpawner.StoreGameURL);

		}
	}
	
	public void ShareGame() {
		if (ActiveMenu == 0 || ActiveMenu == 2) {
			string baseUrlShare =  "https://www.facebook.com/sharer/sharer.php?u=";

			// The store link is sent as the u parameter of the Facebook share page.
			Application.OpenURL(baseUrlShare + platformSpawner.StoreGameURL);
		}
		
	}
	

	public void OpenFacebookFanPage(){
		Application.OpenURL(platformSpawner.FacebookUrl);	
	}
	public void OpenTwitterFanPage(){
		Application.OpenURL(platformSpawner.TwitterURL);	
	}


	/* --  shop functions -- */

	public void ShopMenuActivate() {

		// The shop only opens from the main menu. State 3 blocks the other menus until it closes.
		if (ActiveMenu != 0) {
			return;
		}

		soundManager.Menu_Sound ();
		//VALUE 3
		ActiveMenu = 3;



		shop_menu_SpawnFX.OutIn = false;

		// Hide Menu and fade it out
		main_Menu_FadeFX.FadeAllElements(1,0,3);

		// Tap to play ConstantFade
		menu_TapToPlay_ConstantFadeFX.disabledEffect = true;

		// Camera
		cameraSwitchViewEffect.switchMenu = true;

		shop_view_SpawnFX.OutIn = false;
		// The shop view slides in over 0.5 s and out over 0.2 s.
		shop_view_SpawnFX.lerpTime = .5f;

		gameShop.enabled = true;

		// Enable ball
		shopBall.SetActive(true);

		FacebookIntegration.ScreenChange("Shop");
	}

	/// <summary>
	/// ActiveMenu stays 3 here. CameraSwitchMenuView sets it back to 0 only when the camera has
	/// slid back.
	/// </summary>
	public void ShopMenuDeactivate() {
		if (ActiveMenu != 3) {
			return;
		}
		soundManager.Menu_Sound ();
		shop_menu_SpawnFX.OutIn = true;


		// Show Menu and fade it in
		main_Menu_FadeFX.FadeAllElements(0,1,1);


		// Tap to play ConstantFade
		menu_TapToPlay_ConstantFadeFX.disabledEffect = false;
		menu_TapToPlay_ConstantFadeFX.disableFading = false;


		// Camera
		cameraSwitchViewEffect.switchMenu = false;


		shop_view_SpawnFX.OutIn = true;
		shop_view_SpawnFX.lerpTime = .2f;


		gameShop.enabled = false;

		shopBall.SetActive(false);
	}


	/* --  Settings functions --  */
	
	public void SettingsMenuActivate() {
		// Settings only open from the main menu and use state 4.
		if (ActiveMenu != 0) {
			return;
		}

		ActiveMenu = 4;

		soundManager.Menu_Sound ();
		Settings_MenuSpawnFX.OutIn = false;

		// Hide Menu and fade it out
		main_Menu_FadeFX.FadeAllElements(1,0,3);

		// Tap to play ConstantFade
		menu_TapToPlay_ConstantFadeFX.disabledEffect = true;

		// Camera
		cameraSwitchViewEffect.switchMenu = true;
		FacebookIntegration.ScreenChange("Settings");
	}
	
	
	/// <summary>
	/// ActiveMenu stays 4 until the camera slide back finishes and CameraSwitchMenuView sets it to
	/// 0.
	/// </summary>
	public void SettingsMenuDeactivate() {
		if (ActiveMenu != 4) {
			return;
}
		soundManager.Menu_Sound ();
		Settings_MenuSpawnFX.OutIn = true;

		// Show Menu and fade it in
		main_Menu_FadeFX.FadeAllElements(0,1,1);


		// Tap to play ConstantFade
		menu_TapToPlay_ConstantFadeFX.disabledEffect = false;
		menu_TapToPlay_ConstantFadeFX.disableFading = false;


		// Camera
		cameraSwitchViewEffect.switchMenu = false;
	}





}

/*
 * Shows a quit button only while the game-over screen is active: Update registers it for input
 * once, OnGUI draws it, and a press ends the game. Reset clears the registration for the next
 * round, and a finished blend loads the menu scene.
 */
using UnityEngine;
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.interfaces;

public class QuitButton : Button,BlendPlane.BlendPlaneReadyListener,Resettable {
	
	public Texture buttonTexNoConnection;
	public GameOverScreen gameOverScreen;
  private bool isRegistered=false;

	void Start () {
    base.Start();
    // Unregistered here so touches are ignored until Update sees the game-over screen.
    InputController.GetInstance().Unregister(this);
    Resetter.GetInstance().Register(this);
	}

  public void Reset(){
    MyFingerId = -1;
    InputController.GetInstance().Unregister(this);
    isRegistered = false;
  }
  
	void Update () {
    // The isRegistered flag makes this run once per game over; Reset clears it.
    if (gameOverScreen.IsActive && !isRegistered){
      isRegistered = true;
      buttonActive = true;
      InputController.GetInstance().Register(this);
    }
	
	}
	
	void OnGUI(){
    if (isRegistered)
		  GUI.Box (getResRect (me), gameOverScreen.IsConnected?buttonTex:buttonTexNoConnection, guiSkin.GetStyle ("TouchButton"));
	}
	
	protected override void onButtonDown() {
    playSound ();
    Debug.Log("resetting from quit button");
    gameOverScreen.EndGame (true);
    buttonActive = false;
  }
    
	protected override void onButtonUp() {
	}
	
	protected override void onButtonPressed() {
    
	}
	protected override void onButtonMove(Vector2 vec) {
	}

  public void OnBlendPlaneFinished(bool blendIn){
    BlendPlane.GetInstance().Unregister(this);
    // The menu scene is loaded only if it is not already the current level.
    if (Application.loadedLevel != Constants.SCENE_MENU)
      Application.LoadLevel (Constants.SCENE_MENU);
  }
}

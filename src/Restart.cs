/*
 * Button handlers for the menus: three of them swap which of three panels is shown, the mode
 * buttons message the persistent GameModeController and load scene 1, and the rest load scenes,
 * reload, resume or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//RESTART METHOD FOR MAIN-MENU, GAME-OVER & PAUSE-MENU
public class Restart : MonoBehaviour
{
    public GameObject panelMain, panelSec, panelThird, gameMode, pausePanel;

    void Awake(){
		// Found by name on Awake; the mode buttons need this object to exist in the scene.
		gameMode = GameObject.Find ("GameModeController");
	}
	public void playingMode(){ //MENU 1
		panelSec.SetActive (true);
		panelMain.SetActive (false);
		panelThird.SetActive (false);
	}
	public void goBack(){ //MENU 2
		panelSec.SetActive (false);
		panelThird.SetActive (false);
		panelMain.SetActive (true);
	}
	public void difficulty(){ //MENU 3
		panelSec.SetActive (false);
		panelMain.SetActive (false);
		panelThird.SetActive (true);
	}
	public void singlePlayer(){ //ACTIVATES A GAMEMODE
		// SendMessage calls the setter by name, so these strings must match the method names in
		// GameModeControllerScript.
		gameMode.SendMessage ("setToSingle");
		SceneManager.LoadScene (1);
	}
	public void singlePlayerEasy(){
		gameMode.SendMessage ("setToSingleEasy");
		SceneManager.LoadScene (1);
	}
	public void singlePlayerMedium(){
		gameMode.SendMessage ("setToSingleMedium");
		SceneManager.LoadScene (1);
	}
	public void singlePlayerHard(){
		gameMode.SendMessage ("setToSingleHard");
		SceneManager.LoadScene (1);
	}
	public void twoPlayerGame(){
		gameMode.SendMessage ("setToPair");
		SceneManager.LoadScene (1);
	}
	public void optionsMenu(){
		SceneManager.LoadScene (2);
	}
	public void mainMenu(){
		SceneManager.LoadScene (0);
	}
	public void restart(){
		Application.LoadLevel (Application.loadedLevel);
	}
	public void hidePanel(){ //FUNCTION FOR RESUME BUTTON
		pausePanel.SetActive (false);
		// Deactivating the panel ends the Pause coroutine's wait in the fighter controllers; time
		// speed is restored here as well.
		Time.timeScale = 1;
	}
	public void quit(){
		Application.Quit ();
	}
}

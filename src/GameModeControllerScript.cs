using UnityEngine;
using UnityEngine.UI;

//CHANGE GAME MODES THROUGH MAIN MENU
public class GameModeControllerScript : MonoBehaviour {
	public bool singlePlayer, twoPlayers, easy, medium, hard;

	/// <summary>
	/// Static, so it survives scene reloads along with the persisted object.
	/// </summary>
	static bool created = false;
	void Awake(){ //RUNS ON CREATION OF ANOTHER GAMEMODECONTROLLER
		// The first instance persists across scene loads. Copies created by reloading the menu
		// destroy themselves, keeping the chosen mode.
		if(!created){ //SINCE OBJECT IS PERSISTANT VAR WON'T BE OVERWRITTEN
			DontDestroyOnLoad (this.gameObject); //PERSISTANT OBJECT
			created = true;
		}
		else
		{
			Destroy (this.gameObject);
		}
	}
	/// <summary>
	/// Called by name via SendMessage, so renaming breaks the menu buttons. Difficulty flags are
	/// left unchanged.
	/// </summary>
	void setToSingle(){ //A SET OF BOOL
		singlePlayer = true;
		twoPlayers = false;
	}
	void setToPair(){
		twoPlayers = true;
		singlePlayer = false;
		easy = false;
		medium = false;
		hard = false;
	}
	void setToSingleEasy(){
		singlePlayer = true;
		twoPlayers = false;
		easy = true;
		medium = false;
		hard = false;
	}
	void setToSingleMedium(){
		singlePlayer = true;
		twoPlayers = false;
		easy = false;
		medium = true;
		hard = false;
	}
	void setToSingleHard(){
		singlePlayer = true;
		twoPlayers = false;
		easy = false;
		medium = false;
		hard = true;
	}
}

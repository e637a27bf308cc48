using UnityEngine;
using UnityEngine.UI;

//MASTER VOLUME REGULATOR
public class VolumeScript : MonoBehaviour {
	public static float volumeValue;
	public Slider volumeSlider;
	public static VolumeScript volumeScriptInstance;

	void Awake(){ //OPTIONS MENU HAS THE SIZE ADJUSTED TO THE CURRENT VOLUME
		// Persists so the volume setting carries across scenes.
		DontDestroyOnLoad (this.gameObject);
		// One at a time: the copy from an earlier visit goes, so its old slider no longer sets the volume.
		if(volumeScriptInstance) Destroy (volumeScriptInstance.gameObject);
		volumeScriptInstance = this;
		// Starts the slider at the current volume, so opening options doesn't reset it.
		volumeSlider.value = AudioListener.volume;
	}
	void Update(){ //VOLUMESLIDER VALUE CHANGES THE MASTER VOLUME ACCONTING TO ITS CURRENT SIZE
		volumeValue = volumeSlider.value;
	}
	public void OnGUI(){ //VOLUME SLIDER OFFSETS THE MASTER VOLUME
		AudioListener.volume = volumeSlider.value;
	}
	public void onClick(){
		Application.LoadLevel (0);
	}
}

/*
 * Plays the button sound, then loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	
	public void StartGame() {
		SoundEffectsPlayer.Instance.Play("sfx-button", false, false, 0.9f, 1.1f);
		SceneManager.LoadScene(1);
	}
}

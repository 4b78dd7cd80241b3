using UnityEngine;

/// <summary>
/// Submits the score to Kongregate's statistics through the web page that hosts the game.
/// </summary>
public class KongregateAPI : MonoBehaviour {

	public void UpLoadScore (int score) {
		Application.ExternalCall ("kongregate.stats.submit", "Best", score);
	}
}

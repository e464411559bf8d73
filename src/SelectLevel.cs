using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectLevel : MonoBehaviour
{
	public Button[] levels;
	public int index;
	public GameObject loading;

	// Use this for initialization
	void Start ()
	{
		// GetInt returns 0 for a missing key, so the first run is seeded with level 1 unlocked.
		if (PlayerPrefs.GetInt ("unlocklevel") == 0) {
			PlayerPrefs.SetInt ("unlocklevel", 1);
			index = PlayerPrefs.GetInt ("unlocklevel");
		} else {
			index = PlayerPrefs.GetInt ("unlocklevel");
		}
		Debug.Log (PlayerPrefs.GetInt("unlocklevel"));
		unlocklevel (index);

	}

	/// <summary>
	/// gameController subtracts 1 from this value, so buttons must pass 1-based level numbers.
	/// </summary>
	public void level (int index)
	{
		PlayerPrefs.SetInt ("level", index);
		loading.SetActive (true);
		SceneManager.LoadScene ("Gameplay");
	}

	/// <summary>
	/// Opens the first x buttons, or all when x is larger. Child 0 of each button is hidden once
	/// that level opens.
	/// </summary>
	void unlocklevel (int x)
	{
		for (int i = 0; i < x && i < levels.Length; i++) {
			levels [i].gameObject.transform.GetChild (0).gameObject.SetActive (false);
			levels [i].interactable = true;

		}
	}

	public void BackButton()
	{
		UnityAdsHelper.ShowAd ();
		loading.SetActive (true);
		SceneManager.LoadScene ("vehicleSelection");
	}
}

/*
 * Runs one Gameplay level from the saved "level" and "Car Selected" values. It activates the
 * matching level object and vehicle, places the vehicle at the level's start point, and sets the
 * target pickup count and time limit. Each frame it compares the vehicle's points to the target
 * and counts the timer down. The dialogue methods freeze or resume time, unlock the next level and
 * load scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gameController : MonoBehaviour {
	public GameObject level,pnt;
	public List<GameObject> Levels = new List<GameObject>();
	public List<GameObject> Levelpoints = new List<GameObject>();
	public List<GameObject> CarList;
	public GameObject vehicle;
	public GameObject last;
	int index;
	public GameObject PauseDailogue;
	public GameObject LevelCompleteDailogue;
	public GameObject LevelFailDailogue;
	public GameObject TimeUp;
	public  float pointCount;
	public Text timetext;
	public float timeCount;

	public bikeController bikescript;
	bool complete,time;

	// Use this for initialization
	void Start () {
		// timeScale carries over between scene loads, and the pause, fail and completion paths set
		// it to 0, so it is reset here.
		Time.timeScale = 1;
		Debug.Log (PlayerPrefs.GetInt ("level"));
		complete = false;
		time = false;
		for (int i = 0; i < pnt.transform.childCount; i++) {
			Levelpoints.Add (pnt.transform.GetChild (i).gameObject);
		}
		for (int i = 0; i < level.transform.childCount; i++) {
			Levels.Add (level.transform.GetChild (i).gameObject);
		}


		CarList [PlayerPrefs.GetInt ("Car Selected")].SetActive (true);
		vehicle = CarList [PlayerPrefs.GetInt ("Car Selected")];
		bikescript = (bikeController)vehicle.GetComponent ("bikeController");
		// "level" counts from 1 while children count from 0, so level 3 uses child 2 of both level
		// and pnt.
		Levels [PlayerPrefs.GetInt ("level") - 1].SetActive (true);
		vehicle.transform.position = Levelpoints [PlayerPrefs.GetInt ("level") - 1].transform.position;
		vehicle.transform.rotation = Levelpoints [PlayerPrefs.GetInt ("level") - 1].transform.rotation;
		// Level 3 gives case 2, which needs 5 pickups within 250 seconds; an index with no case
		// keeps the values set in the inspector.
		switch (PlayerPrefs.GetInt ("level") - 1) {
		case 0:
			pointCount = 7;
			timeCount = 120f;
			break;
		case 1:
			pointCount = 7;
			timeCount = 230f;
			break;
		case 2:
			pointCount = 5;
			timeCount = 250f;
			break;
		case 3:
			pointCount = 7;
			timeCount = 300f;
			break;
		case 4:
			pointCount = 14;
			timeCount = 360f;
			break;
		case 5:
			pointCount = 9;
			timeCount = 250f;
			break;
		case 6:
			pointCount = 9;
			timeCount = 250f;
			break;
		case 7:
			pointCount = 11f;
			timeCount = 280f;
			break;
		case 8:
			pointCount = 13;
			timeCount = 260f;
			break;
		case 9:
			pointCount = 11;
			timeCount = 260f;
			break;
		case 10:
			pointCount = 11;
			timeCount = 150f;
			break;
		case 11:
			pointCount = 14;
			timeCount = 150f;
			break;
		case 12:
			pointCount = 18f;
			timeCount = 260f;
			break;
		case 13:
			pointCount = 10f;
			timeCount = 260f;
			break;
		case 14:
			pointCount = 13f;
			timeCount = 280f;
			break;
		case 15:
			pointCount = 16f;
			timeCount = 260f;
			break;
		case 16:
			pointCount = 14f;
			timeCount = 380f;
			break;
		case 17:
			pointCount = 18f;
			timeCount = 280f;
			break;
		case 18:
			pointCount = 19f;
			timeCount = 270f;
			break;
			case 19:
			pointCount = 18f;
			timeCount = 260f;
			// The last object is hidden only on the twentieth level.
			last.SetActive (false);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The points must equal the target exactly, and the completion dialogue appears after the
		// one-second wait in waitForFewSeconds.
		if (bikescript.points == pointCount && complete == false) {
			StartCoroutine ("waitForFewSeconds");
		}
		// Time.deltaTime is zero while timeScale is 0, so the countdown stops during pause and
		// after any dialogue freezes time.
		timeCount -= Time.deltaTime;
		// Whole minutes and seconds left, so 125.4 shows as "02:05".
		timetext.text = ((int)timeCount / 60).ToString ("00") + ":" + ((int)timeCount % 60).ToString ("00");
		// The time flag lets Timeup run only once, and clamping to zero keeps the display at
		// 00:00.
		if (timeCount <= 0 && time==false) {
			Timeup ();
			time = true;
			timeCount = 0;
		}
	}
	public void OnPause()
	{
		AdmobScript.instance.showInterstitial ();
		PauseDailogue.SetActive (true);
		Time.timeScale = 0;
	}
	public void OnResume(){
		Time.timeScale = 1;
		PauseDailogue.SetActive (false);
	}
	public void OnNext()
	{
		AdmobScript.instance.showInterstitial ();
		// The next level unlocks only when the level just played is the highest unlocked one: with
		// unlocklevel 4 and level 4 it becomes 5. LevelComplete has already raised it, so this
		// check is normally false here and no level is skipped.
		if(PlayerPrefs.GetInt("unlocklevel")==PlayerPrefs.GetInt("level"))
		{
			PlayerPrefs.SetInt ("unlocklevel",PlayerPrefs.GetInt("level")+1);
		}
		// Loading Gameplay again starts the next level, because Start reads this value.
		PlayerPrefs.SetInt ("level",PlayerPrefs.GetInt("level")+1);
		SceneManager.LoadScene ("Gameplay");
	}
	public void Home()
	{
		UnityAdsHelper.ShowAd ();
		SceneManager.LoadScene ("Main Menu");
	}
	public void OnRestart(){
		AdmobScript.instance.showInterstitial ();
		Time.timeScale = 1;
		LevelCompleteDailogue.SetActive (false);
		SceneManager.LoadScene ("Gameplay");
	}
	public void LevelComplete()
	{
		Time.timeScale = 0;
		LevelCompleteDailogue.SetActive (true);
		if(PlayerPrefs.GetInt("unlocklevel")==PlayerPrefs.GetInt("level"))
		{
			PlayerPrefs.SetInt ("unlocklevel",PlayerPrefs.GetInt("level")+1);
		}

	}
	public void Timeup()
	{
		TimeUp.SetActive (true);
		Time.timeScale = 0;
	}
	IEnumerator waitForFewSeconds()
	{
		yield return new WaitForSeconds (1f);
		LevelComplete ();
		complete = true;
	}
}

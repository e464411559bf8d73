/*
 * Handles the vehicle's trigger contacts. Touching a "waterPlane" object shows the fail dialogue
 * and freezes time. Each "point" pickup is hidden and adds 100 to the earnings, which are shown
 * and saved. The pickup count in points is read by follower and gameController to aim at the next
 * pickup and to detect completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class bikeController : MonoBehaviour
{
	public Text CurrentEarning;
	public int CurrentEarnings;
	public int points;
	public GameObject LevelFailDailogue;
	public List<GameObject> particles = new List<GameObject> ();
	public Transform part;



	void Start ()
	{
		LevelFailDailogue.SetActive (false);
		CurrentEarning.text = CurrentEarnings.ToString();
		part = GameObject.FindGameObjectWithTag ("levels").transform;
		for(int i=0;i<part.transform.childCount;i++)
		{
			particles.Add (part.transform.GetChild (i).gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnTriggerEnter (Collider Other)
	{
		
		if (Other.gameObject.CompareTag ("waterPlane")) {
			StartCoroutine ("waitForFewSeconds");
			LevelFail ();
		}
		if (Other.gameObject.CompareTag ("point")) {
			Other.gameObject.SetActive (false);
			// Each pickup adds 100, so three pickups starting from zero give 300, and the total is
			// stored under "CurrentEarning".
			CurrentEarnings = CurrentEarnings +100;
			CurrentEarning.text = CurrentEarnings.ToString ();
			PlayerPrefs.SetInt ("CurrentEarning",CurrentEarnings);
			// points doubles as the index of the next pickup among the children of the
			// "levels"-tagged object.
			points++;
		}
	}
	void SetEarnings()
	{
		CurrentEarning.text= PlayerPrefs.GetInt ("CurrentEarning").ToString ();
	}
	public void LevelFail(){
		LevelFailDailogue.SetActive (true);
		// A timeScale of 0 freezes physics and scaled time; gameController.Start sets it back to 1
		// when Gameplay loads again.
		Time.timeScale = 0;
	}
	IEnumerator waitForFewSeconds()
	{
		yield return new WaitForSeconds (5f);
		LevelFail ();
	}


}

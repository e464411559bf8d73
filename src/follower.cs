/*
 * Turns this object to face the next pickup. Pickups are the children of the "levels"-tagged
 * object in child order, picked by the bikeController's points count, and once all are taken it
 * stops turning.
 */
using UnityEngine;
using System.Collections.Generic;

public class follower : MonoBehaviour {
	public Transform point;
	public List<GameObject> points = new List<GameObject>();
	public int index;
	public bikeController carscript;
	public GameObject vehicle;
	// Use this for initialization
	void Start () {
		point = GameObject.FindGameObjectWithTag ("levels").transform;

		for (int i = 0;i < point.transform.childCount;i++){
			points.Add (point.transform.GetChild(i).gameObject);
			carscript = (bikeController)vehicle.GetComponent ("bikeController");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (carscript.points <points.Count) {
			transform.LookAt (points [carscript.points].transform.position);
		}
	}
}

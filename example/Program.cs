// The host's part of the game, which the Unity editor plays there: builds each scene's objects,
// wires the scripts' fields as the Inspector would, runs the player loop and reads a player's
// commands from standard input, one a line, printing what a player would see after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Seconds per frame: "wait 1" runs 50 frames.
	/// </summary>
	const float frame = 0.02f;
	// Objects whose name the printed line gives while they are shown: dialogues, the garage's cars.
	static readonly List<GameObject> watched = new List<GameObject> ();
	/// <summary>
	/// Set by Gameplay and shared with its controller's CarList; read only while the gameplay scene
	/// is active.
	/// </summary>
	static List<GameObject> cars;
	static Collider water;

	public static void Main ()
	{
		Console.WriteLine (Start ());
		string line;
		while ((line = Console.ReadLine ()) != null)
			Console.WriteLine (Run (line));
	}

	/// <summary>
	/// Registers the four scenes under the names the scripts load and opens the main menu.
	/// </summary>
	public static string Start ()
	{
		var scenes = new Dictionary<string, Action> {
			["Main Menu"] = () => { },
			["vehicleSelection"] = Garage,
			["levelSelect"] = LevelSelect,
			["Gameplay"] = Gameplay
		};
		foreach (var scene in scenes)
			SceneManager.builders [scene.Key] = () => {
				watched.Clear ();
				scene.Value ();
			};
		// LoadScene only marks the scene pending; the frame Run ends with builds it.
		return Run ("load Main Menu");
	}

	/// <summary>
	/// Carries out one command, runs one frame and tells what a player sees.
	/// </summary>
	public static string Run (string command)
	{
		// Splitting once keeps names with spaces whole: "click Level 3" gives "click" and "Level
		// 3".
		string[] words = command.Trim ().Split (' ', 2);
		string arg = words.Length > 1 ? words [1] : "", said = null;
		switch (words [0]) {
		case "load":
			SceneManager.LoadScene (arg);
			break;
		case "click":
			// Only buttons active in the hierarchy count, so of the several Restart and Home
			// buttons just the shown dialogue's is found.
			Button button = Find<Button> ().FirstOrDefault (b => b.gameObject.name == arg && b.interactable);
			if (button == null)
				said = arg + " can't be clicked";
			else
				button.onClick ();
			break;
		case "drive":
		case "fall":
			GameObject track = GameObject.FindGameObjectWithTag ("levels");
			// fall hands the active car the water's collider, drive the first checkpoint still
			// shown, so each drive reaches the next one in order.
			if (SceneManager.GetActiveScene ().name != "Gameplay" || track == null)
				said = "no car to drive here";
			else if (Time.timeScale == 0)
				said = "the game is frozen: nothing moves";
			else if (words [0] == "fall")
				Car ().SendMessage ("OnTriggerEnter", water);
			else
				Car ().SendMessage ("OnTriggerEnter", track.transform.Cast<Transform> ().FirstOrDefault (t => t.gameObject.activeSelf)?.gameObject.GetComponent<Collider> ());
			break;
		case "wait":
			// Unparsable text leaves seconds at 0.
			float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
			// One frame fewer than seconds / frame rounds to, as the frame below adds the last:
			// "wait 10.5" runs 524 + 1 frames.
			for (int i = 1; i < Math.Round (seconds / frame); i++)
				PlayerLoop.Frame (frame);
			break;
		default:
			said = "commands: load SCENE, click NAME, drive, fall, wait SECONDS";
			break;
		}
		// Every command, failed ones too, advances one frame, and a pending load takes effect in
		// it.
		PlayerLoop.Frame (frame);
		return said ?? Show ();
	}

	public static IEnumerable<T> Find<T> () where T : Component => PlayerLoop.scene.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<T> ()).Where (c => c != null);

	static GameObject Car () => cars.First (c => c.activeSelf);

	/// <summary>
	/// The line: scene name, each shown Text's name and text, each shown watched object, the car in
	/// gameplay, then the clickable buttons.
	/// </summary>
	static string Show ()
	{
		string scene = SceneManager.GetActiveScene ().name;
		var seen = new List<string> { scene };
		seen.AddRange (Find<Text> ().Select (t => t.gameObject.name + " " + t.text));
		seen.AddRange (watched.Where (o => o.activeInHierarchy).Select (o => o.name));
		if (scene == "Gameplay") {
			Transform car = Car ().transform;
			// The arrow is the car's first child; headings are y angles in whole degrees.
			seen.Add ($"car at {car.position} heading {car.rotation.eulerAngles.y:0}, arrow heading {car.GetChild (0).rotation.eulerAngles.y:0}");
		}
		seen.Add ("buttons: " + string.Join (", ", Find<Button> ().Where (b => b.interactable).Select (b => b.gameObject.name)));
		return string.Join (" | ", seen);
	}

	static GameObject Make (string name, GameObject parent = null, bool shown = true)
	{
		var made = new GameObject (name);
		made.transform.SetParent (parent?.transform);
		made.SetActive (shown);
		return made;
	}

	static GameObject Watch (string name, GameObject parent = null, bool shown = false)
	{
		GameObject made = Make (name, parent, shown);
		watched.Add (made);
		return made;
	}

	static Text Label (string name, string text = "")
	{
		Text label = Make (name).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static Button Click (string name, Action onClick, GameObject parent = null)
	{
		Button button = Make (name, parent).AddComponent<Button> ();
		button.onClick = onClick;
		return button;
	}

	/// <summary>
	/// Three cars priced 0, 500 and 1000, with Specs and Price at matching indexes; only the first
	/// of each starts shown.
	/// </summary>
	static void Garage ()
	{
		GameObject garage = Make ("Garage");
		vehicleSelection selection = garage.AddComponent<vehicleSelection> ();
		selection.vehicleprice = new [] { 0, 500, 1000 };
		selection.Specific = new GameObject [3];
		selection.price = new GameObject [3];
		for (int i = 0; i < 3; i++) {
			Watch ("Car " + (i + 1), garage, i == 0);
			selection.Specific [i] = Watch ("Specs " + (i + 1), null, i == 0);
			selection.price [i] = Label ("Price " + (i + 1), "" + selection.vehicleprice [i]).gameObject;
			selection.price [i].SetActive (i == 0);
		}
		selection.totalEarnings = Label ("totalEarnings");
		selection.locked = Watch ("locked");
		selection.loading = Watch ("loading");
		// The script shows BuyBtn or Next by whether the current car is owned.
		selection.BuyBtn = Click ("BuyBtn", selection.BuyCar).gameObject;
		selection.Next = Click ("Next", selection.play).gameObject;
		Click ("Left", selection.ToggleLeft);
		Click ("Right", selection.ToggleRight);
		Click ("Back", selection.Back);
		selection.SureDialogue = Watch ("SureDialogue");
		// Yes and No sit under SureDialogue, so they can be clicked only while it shows.
		selection.ConfirmBtn = Click ("Yes", selection.ConfirmButton, selection.SureDialogue).gameObject;
		Click ("No", selection.No, selection.SureDialogue);
		selection.InsuficientCashDialogue = Watch ("InsuficientCashDialogue");
		Click ("Cross", selection.Cross, selection.InsuficientCashDialogue);
	}

	static void LevelSelect ()
	{
		// All twenty buttons start locked, not interactable and with a Lock child at index 0; the
		// script opens those unlocked so far.
		SelectLevel select = Make ("LevelSelect").AddComponent<SelectLevel> ();
		select.levels = new Button [20];
		for (int i = 0; i < 20; i++) {
			// Copied per pass so each button starts its own level; a lambda over i would see its
			// value after the loop.
			int level = i + 1;
			select.levels [i] = Click ("Level " + level, () => select.level (level));
			select.levels [i].interactable = false;
			Make ("Lock", select.levels [i].gameObject);
		}
		select.loading = Watch ("loading");
		Click ("Back", select.BackButton);
	}

	static void Gameplay ()
	{
		gameController game = Make ("GameController").AddComponent<gameController> ();
		game.level = Make ("level");
		game.pnt = Make ("pnt");
		// Level 1 has 7 points, level 20 has 18.
		int[] checkpoints = { 7, 7, 5, 7, 14, 9, 9, 11, 13, 11, 11, 14, 18, 10, 13, 16, 14, 18, 19, 18 };
		for (int n = 0; n < 20; n++) {
			// Each level is hidden under game.level, so FindGameObjectWithTag finds only the
			// Checkpoints of the level shown.
			GameObject track = Make ("Checkpoints", Make ("Level " + (n + 1), game.level, false));
			track.tag = "levels";
			for (int i = 0; i < checkpoints [n]; i++) {
				GameObject point = Make ("Point " + (i + 1), track);
				point.tag = "point";
				point.AddComponent<Collider> ();
				// Level 1's points: (0, 0, 50), (40, 0, 100), (80, 0, 150), then back to x = 0.
				point.transform.position = new Vector3 (n * 10 + (i % 3) * 40, 0, (i + 1) * 50);
			}
			GameObject start = Make ("Start " + (n + 1), game.pnt);
			start.transform.position = new Vector3 (n * 10, 0, 0);
			// Level 3 starts at (20, 0, 0) heading 30.
			start.transform.rotation.eulerAngles = new Vector3 (0, n * 15, 0);
		}
		// One fail dialogue serves the controller and every car.
		GameObject fail = Watch ("LevelFailDailogue");
		Text earning = Label ("CurrentEarning");
		game.CarList = cars = new List<GameObject> ();
		for (int i = 0; i < 3; i++) {
			GameObject car = Make ("Car " + (i + 1), null, false);
			bikeController bike = car.AddComponent<bikeController> ();
			bike.CurrentEarning = earning;
			bike.LevelFailDailogue = fail;
			Make ("Arrow", car).AddComponent<follower> ().vehicle = car;
			cars.Add (car);
		}
		GameObject plane = Make ("Water");
		plane.tag = "waterPlane";
		water = plane.AddComponent<Collider> ();
		game.timetext = Label ("timetext");
		game.PauseDailogue = Watch ("PauseDailogue");
		Click ("Resume", game.OnResume, game.PauseDailogue);
		game.LevelCompleteDailogue = Watch ("LevelCompleteDailogue");
		// The tests show this Next gone on the twentieth level.
		game.last = Click ("Next", game.OnNext, game.LevelCompleteDailogue).gameObject;
		game.LevelFailDailogue = fail;
		game.TimeUp = Watch ("TimeUp");
		// Each dialogue gets its own Restart and Home.
		foreach (GameObject dialogue in new [] { game.PauseDailogue, game.LevelCompleteDailogue, fail, game.TimeUp }) {
			Click ("Restart", game.OnRestart, dialogue);
			Click ("Home", game.Home, dialogue);
		}
		Click ("Pause", game.OnPause);
	}
}

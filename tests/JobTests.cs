/*
 * Plays the game's jobs through Host.Run as a player would and checks the printed lines, the saved
 * PlayerPrefs values and the scene's objects. The constructor empties PlayerPrefs and opens the
 * main menu, small helpers chain commands, and each test sets saved values first, then plays and
 * asserts. Tests read the host's static scene list directly to see hidden objects and script
 * fields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of ../shared/JOBS.md played through the host. The engine's state is static, so the tests
// stay in one class, which xunit runs one at a time, each from a fresh start.
public class JobTests
{
	/// <summary>
	/// No saved value carries over from an earlier test; Start then rebuilds the main menu.
	/// </summary>
	public JobTests ()
	{
		PlayerPrefs.DeleteAll ();
		Host.Start ();
	}

	/// <summary>
	/// Runs every command in order and keeps only the last one's line.
	/// </summary>
	static string Play (params string[] commands) => commands.Select (Host.Run).ToArray ().Last ();
	/// <summary>
	/// Works only up to unlocklevel; a locked level's button isn't interactable, and the click
	/// answers "can't be clicked".
	/// </summary>
	static string Begin (int level) => Play ("load levelSelect", "click Level " + level);
	static string Drive (int times) => Play (Enumerable.Repeat ("drive", times).ToArray ());
	static bool Shown (string name) => PlayerLoop.scene.Any (o => o.name == name && o.activeInHierarchy);
	static string Visible (string prefix) => string.Join (", ", PlayerLoop.scene.Where (o => o.activeInHierarchy && o.name.StartsWith (prefix)).Select (o => o.name));
	/// <summary>
	/// First component of T in the scene, shown or hidden.
	/// </summary>
	static T Script<T> () where T : Component => PlayerLoop.scene.Select (o => o.GetComponent<T> ()).First (c => c != null);
	static Transform Track () => GameObject.FindGameObjectWithTag ("levels").transform;

	[Fact]
	public void TheGarageFoldsTheRunsEarningsIntoTheTotalOnce ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 300);
		PlayerPrefs.SetInt ("CurrentEarning", 700);
		// 300 saved plus 700 from the run gives 1000, and the run's earnings are zeroed, so coming
		// back through level select doesn't add them again.
		Assert.Contains ("totalEarnings 1000", Play ("load vehicleSelection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("CurrentEarning"));
		Assert.Contains ("totalEarnings 1000", Play ("click Next", "click Back"));
	}

	[Fact]
	public void BrowsingShowsOneCarLockedPastThePurchasesWithinThree ()
	{
		PlayerPrefs.SetInt ("Ucars", 1);
		// With Ucars 1, cars 1 and 2 are owned, so Car 2 offers Next and no lock.
		Assert.Equal ("vehicleSelection | Price 2 500 | totalEarnings 0 | Car 2 | Specs 2 | buttons: Next, Left, Right, Back", Play ("load vehicleSelection", "click Right"));
		// Car 3 is locked and offers BuyBtn; a second Right stays on Car 3, and below Left stops
		// at Car 1.
		Assert.Equal ("vehicleSelection | Price 3 1000 | totalEarnings 0 | Car 3 | Specs 3 | locked | buttons: BuyBtn, Left, Right, Back", Play ("click Right", "click Right"));
		Assert.Equal ("vehicleSelection | Price 1 0 | totalEarnings 0 | Car 1 | Specs 1 | buttons: Next, Left, Right, Back", Play ("click Left", "click Left", "click Left"));
	}

	[Fact]
	public void BuyingPaysThePriceAndUnlocksTheCar ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 600);
		Play ("load vehicleSelection", "click Right", "click BuyBtn", "click No");
		Assert.False (Shown ("SureDialogue"));
		// No closed the dialogue without paying; Yes pays 600 − 500 = 100 and unlocks Car 2.
		Assert.Equal ("vehicleSelection | Price 2 500 | totalEarnings 100 | Car 2 | Specs 2 | buttons: Next, Left, Right, Back", Play ("click BuyBtn", "click Yes"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Ucars"));
		Assert.Equal (100, PlayerPrefs.GetInt ("TotalEarning"));
		PlayerPrefs.SetInt ("Ucars", 0);
		PlayerPrefs.SetInt ("TotalEarning", 1000);
		Play ("load vehicleSelection", "click Right", "click Right", "click BuyBtn", "click Yes");
		// Car 3 can be bought straight from Ucars 0 and then shows with Next and no lock.
		Assert.EndsWith ("Car 3 | Specs 3 | buttons: Next, Left, Right, Back", Play ("load vehicleSelection", "click Right", "click Right"));
	}

	[Fact]
	public void TooLittleCashBuysNothing ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 600);
		Play ("load vehicleSelection", "click Right", "click Right", "click BuyBtn");
		// 600 is short of Car 3's 1000, so the cash dialogue shows instead of the confirmation.
		Assert.True (Shown ("InsuficientCashDialogue") && !Shown ("SureDialogue"));
		Play ("click Cross");
		Assert.False (Shown ("InsuficientCashDialogue"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Ucars"));
		Assert.Equal (600, PlayerPrefs.GetInt ("TotalEarning"));
	}

	[Fact]
	public void PlayStoresTheChosenCarAndOpensLevelSelect ()
	{
		PlayerPrefs.SetInt ("Ucars", 1);
		Assert.StartsWith ("levelSelect", Play ("load vehicleSelection", "click Right", "click Next"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Car Selected"));
	}

	[Fact]
	public void BackLeavesTheGarageForTheMainMenu () => Assert.StartsWith ("Main Menu", Play ("load vehicleSelection", "click Back"));

	[Fact]
	public void LevelSelectOpensTheLevelsUpToTheUnlockedOne ()
	{
		Assert.EndsWith ("buttons: Level 1, Back", Play ("load levelSelect"));
		// With nothing saved, loading level select saves 1 as the unlocked level.
		Assert.Equal (1, PlayerPrefs.GetInt ("unlocklevel"));
		PlayerPrefs.SetInt ("unlocklevel", 3);
		Assert.EndsWith ("buttons: Level 1, Level 2, Level 3, Back", Play ("load levelSelect"));
		// Lock children hide for levels 1 to 3 and stay on level 4.
		Assert.Equal (new [] { false, false, false, true }, Script<SelectLevel> ().levels.Take (4).Select (b => b.transform.GetChild (0).gameObject.activeSelf));
	}

	[Fact]
	public void ALevelButtonStartsThatLevel ()
	{
		PlayerPrefs.SetInt ("unlocklevel", 2);
		Assert.StartsWith ("Gameplay", Begin (2));
		Assert.Equal (2, PlayerPrefs.GetInt ("level"));
	}

	[Fact]
	public void BackFromLevelSelectOpensTheGarage () => Assert.StartsWith ("vehicleSelection", Play ("load levelSelect", "click Back"));

	[Fact]
	public void ALevelBeginsWithTheSelectedCarAtItsStart ()
	{
		PlayerPrefs.SetInt ("unlocklevel", 3);
		PlayerPrefs.SetInt ("Car Selected", 2);
		// A frozen clock from before must be reset by the level.
		Time.timeScale = 0;
		// Car Selected 2 is Car 3; level 3 starts at (20, 0, 0) heading 30, with 5 checkpoints.
		Assert.Contains ("car at (20, 0, 0) heading 30", Begin (3));
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("Car 3", Visible ("Car"));
		Assert.Equal ("Level 3", Visible ("Level"));
		Assert.Equal (5, Script<gameController> ().pointCount);
		Assert.Equal (250, Script<gameController> ().timeCount, 0);
	}

	[Fact]
	public void TheClockCountsDownIntoTimeUp ()
	{
		// Begin plus 10.5 seconds shows 01:49 left; 111 more run the clock out.
		Assert.Contains ("timetext 01:49", Begin (1) + Play ("wait 10.5"));
		Play ("wait 111");
		Assert.True (Shown ("TimeUp"));
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void ACheckpointIsHiddenAndPaidOnceAndTheArrowTurnsToTheNext ()
	{
		Begin (1);
		string seen = Drive (1);
		Assert.Contains ("CurrentEarning 100 |", seen);
		// 22 matches the heading from the origin to Point 2 at (40, 0, 100): atan2(40, 100) ≈
		// 21.8°.
		Assert.Contains ("arrow heading 22 |", seen);
		Drive (1);
		Assert.False (Track ().GetChild (0).gameObject.activeSelf || Track ().GetChild (1).gameObject.activeSelf);
		// Two checkpoints, 100 each: each is paid once.
		Assert.Equal (200, PlayerPrefs.GetInt ("CurrentEarning"));
	}

	[Fact]
	public void TheLastCheckpointCompletesTheLevelOneSecondLater ()
	{
		Begin (1);
		Drive (7);
		// The seventh drive's frame plus 0.9 s is 0.92 s, short of a second; 0.2 s more passes it.
		Play ("wait 0.9");
		Assert.False (Shown ("LevelCompleteDailogue"));
		Play ("wait 0.2");
		Assert.True (Shown ("LevelCompleteDailogue"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (2, PlayerPrefs.GetInt ("unlocklevel"));
	}

	[Fact]
	public void TheTwentiethLevelHasNoNext ()
	{
		PlayerPrefs.SetInt ("unlocklevel", 20);
		Begin (20);
		// Level 20 has 18 checkpoints; its complete dialogue offers no Next.
		Drive (18);
		Assert.EndsWith ("buttons: Restart, Home, Pause", Play ("wait 1.1"));
		Assert.True (Shown ("LevelCompleteDailogue"));
	}

	[Fact]
	public void ReplayingAnEarlierLevelLeavesTheUnlockedOne ()
	{
		PlayerPrefs.SetInt ("unlocklevel", 5);
		Begin (2);
		Drive (7);
		Play ("wait 1.1", "click Next");
		// Replaying level 2 leaves unlocklevel at 5 while Next moves on to level 3.
		Assert.Equal (5, PlayerPrefs.GetInt ("unlocklevel"));
		Assert.Equal (3, PlayerPrefs.GetInt ("level"));
	}

	[Fact]
	public void FallingInTheWaterFailsTheLevel ()
	{
		Begin (1);
		Play ("fall");
		Assert.True (Shown ("LevelFailDailogue"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("the game is frozen: nothing moves", Play ("drive"));
	}

	[Fact]
	public void PauseFreezesTheClockAndResumeRunsIt ()
	{
		Begin (1);
		Play ("click Pause");
		float left = Script<gameController> ().timeCount;
		Play ("wait 1");
		Assert.True (Shown ("PauseDailogue"));
		// A second paused doesn't move the clock; the Resume click's own frame does.
		Assert.Equal (left, Script<gameController> ().timeCount);
		Play ("click Resume");
		Assert.False (Shown ("PauseDailogue"));
		Assert.True (Script<gameController> ().timeCount < left);
	}

	[Fact]
	public void NextRestartAndHomeLeaveTheLevel ()
	{
		Begin (1);
		Drive (7);
		Play ("wait 1.1", "click Next");
		Assert.Equal ("Level 2", Visible ("Level"));
		Assert.Equal (2, PlayerPrefs.GetInt ("level"));
		Play ("drive", "click Pause", "click Restart");
		// Restart shows the first checkpoint again and zeroes the car's points.
		Assert.True (Track ().GetChild (0).gameObject.activeSelf);
		Assert.Equal (0, Script<bikeController> ().points);
		Assert.StartsWith ("Main Menu", Play ("click Pause", "click Home"));
	}
}

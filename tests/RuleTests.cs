/*
 * Checks the rules behind the jobs by calling game methods and setting their fields directly, then
 * reading back fields, stored entries and drawn GUI calls. The last test rewrites the bird
 * catalogue file and restores it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
	/// <summary>
	/// judgeArray holds the score text at index 4 and the message at index 5. A mismatch scores 0,
	/// leaves hasAdded set and leaves index 3 false. A match at distance 25 scores 500, stores 500f
	/// at index 0 and clears hasAdded.
	/// </summary>
	[Fact]
	public void JudgePhotoScoresAMatchAndZeroesAMismatch()
	{
		Game.Island();
		GuideGUI guide = Game.Get<GuideGUI>();
		UnityScript.Lang.Array stored = Game.Get<GoalControl>().scoreBirdSet["Eastern Bluebird"];
		guide.hasAdded = true;
		guide.JudgePhoto("Blue Jay", "Eastern Bluebird", 25, true);
		Assert.Equal(("0", "Sorry! You've misidentified the bird."), (guide.judgeArray[4], guide.judgeArray[5]));
		Assert.True(guide.hasAdded);
		Assert.False((bool)stored[3]);
		guide.JudgePhoto("Eastern Bluebird", "Eastern Bluebird", 25, true);
		Assert.Equal("500", guide.judgeArray[4]);
		Assert.False(guide.hasAdded);
		Assert.Equal(500f, stored[0]);
	}

	/// <summary>
	/// From bird page 0, the click at 345 867 turns back to the map (menuState 0). From the last
	/// page, 4, the next turn reaches help (menuState 2), and the menuStyle press from help shows
	/// bird page 4 again.
	/// </summary>
	[Fact]
	public void PageTurnsReachTheMapAndHelpAtTheEnds()
	{
		Game.Island();
		GuideGUI guide = Game.Get<GuideGUI>();
		Game.Do("key 1");
		Game.Press("menuStyle");
		Assert.Equal((1, 0), (guide.menuState, guide.currPage));
		Game.Do("click 345 867");
		Assert.Equal(0, guide.menuState);
		Game.Press("menuStyle");
		guide.currPage = 4;
		Game.Press("menuStyle");
		Assert.Equal(2, guide.menuState);
		Game.Press("menuStyle");
		Assert.Equal((1, 4), (guide.menuState, guide.currPage));
		Assert.True(Game.Shows("Black-capped Chickadee"));
	}

	/// <summary>
	/// Marking the first four catalogue birds as found leaves the fifth as the only goal; marking
	/// it too empties the goal set.
	/// </summary>
	[Fact]
	public void GoalSetIsTheFirstUnfoundBirdAndEmptyWhenAllAreFound()
	{
		Game.Island();
		GoalControl goals = Game.Get<GoalControl>();
		foreach (string bird in goals.fullGoalSet.Keys.Take(4).ToList()) goals.fullGoalSet[bird] = true;
		goals.MakeCurrGoalSet();
		Assert.Equal(new[] { "Black-capped Chickadee" }, goals.currGoalSet.Keys);
		goals.fullGoalSet["Black-capped Chickadee"] = true;
		goals.MakeCurrGoalSet();
		Assert.Empty(goals.currGoalSet);
	}

	/// <summary>
	/// A miss returns "null", clears isObject and keeps the last distance. The kiosk image is hit
	/// but is no bird, so it gives "noBird" and a distance of 0.
	/// </summary>
	[Fact]
	public void CheckReticuleTellsBirdsOtherObjectsAndMisses()
	{
		Game.Island();
		PhotoControl photo = Game.Get<PhotoControl>();
		Game.Do("look Bird1");
		Assert.Equal("American Robin", photo.CheckReticule());
		Assert.True(photo.isObject);
		float distance = photo.currDistance;
		Assert.InRange(distance, 25, 35);
		Camera.main.transform.rotation = Quaternion.Euler(-80, 0, 0);
		Assert.Equal("null", photo.CheckReticule());
		Assert.False(photo.isObject);
		Assert.Equal(distance, photo.currDistance);
		Game.Do("look Kiosk0Image");
		Assert.Equal("noBird", photo.CheckReticule());
		Assert.Equal(0, photo.currDistance);
	}

	/// <summary>
	/// With the player at yaw 10, a bird at 200 is 190 degrees away, 10 from opposite, so it looks
	/// at the player. At 230 the gap is 220, which is 40 from opposite and beyond 30.
	/// </summary>
	[Fact]
	public void BirdLooksAtThePlayerWithinThirtyDegreesOfOpposite()
	{
		Game.Island();
		BirdControl bird = Game.Get<BirdControl>("Bird0");
		Game.Get<Transform>("Player").rotation = Quaternion.Euler(0, 10, 0);
		bird.transform.rotation = Quaternion.Euler(0, 200, 0);
		Assert.True(bird.GetIsLooking());
		bird.transform.rotation = Quaternion.Euler(0, 230, 0);
		Assert.False(bird.GetIsLooking());
	}

	/// <summary>
	/// After 0.8 + 2.9 = 3.7 seconds the bird is perched: its Fly animation is stopped, action is
	/// 0, velocity is zero and currentWaypoint is 2. 0.2 seconds later it flies again at speed 4.
	/// </summary>
	[Fact]
	public void BirdPerchesWrapsEscapesAndStopsByThePlayer()
	{
		Game.Island();
		BirdControl bird = Game.Get<BirdControl>("Bird0");
		// Flown past its first waypoint, the bird is put on its landing spot.
		Game.Do("wait 0.8");
		bird.currentWaypoint = 1;
		bird.transform.position = Game.Get<Transform>("Bird0Land").position;
		Game.Do("wait 2.9");
		Assert.Equal((0f, 0, 2, 0), (bird.birdObj.animation["Fly"].speed, bird.action, bird.currentWaypoint, bird.GetAction()));
		Assert.Equal(Vector3.zero, bird.rigidbody.velocity);
		Game.Do("wait 0.2");
		Assert.Equal((1f, 1, 1), (bird.birdObj.animation["Fly"].speed, bird.action, bird.GetAction()));
		Assert.Equal(4, bird.rigidbody.velocity.magnitude, 2);
		// From the last waypoint the bird goes back to the first.
		bird.transform.position = Game.Get<Transform>("Bird0Waypoint1").position;
		Game.Do("wait 0.02");
		Assert.Equal(0, bird.currentWaypoint);
		Transform player = Game.Get<Transform>("Player");
		Vector3 before = bird.transform.position;
		bird.Escape();
		// Escape moves the bird 0.4 units farther from the player, checked to one decimal, and
		// also raises it.
		Assert.Equal(Vector3.Distance(before, player.position) + 0.4f, Vector3.Distance(bird.transform.position, player.position), 1);
		Assert.True(bird.transform.position.y > before.y);
		player.position = bird.transform.position;
		Game.Do("wait 0.1");
		Assert.Equal(Vector3.zero, bird.rigidbody.velocity);
	}

	/// <summary>
	/// Key 2 toggles the camera: while it is equipped the compass is hidden, once it is put away
	/// the compass shows, and canShoot false hides the compass even with the camera away.
	/// </summary>
	[Fact]
	public void CompassHidesWhileTheCameraIsEquippedOrShooting()
	{
		Game.Island();
		Game.Do("key 2", "screen");
		Assert.False(Game.Shows("compassBack"));
		Game.Do("key 2", "screen");
		Assert.True(Game.Shows("compassBack"));
		Game.Get<PhotoControl>().canShoot = false;
		Game.Do("screen");
		Assert.False(Game.Shows("compassBack"));
	}

	/// <summary>
	/// Of 68 calls, those at 0, 16, 33, 50 and 67 are sampled: each step adds one dot and one
	/// leading space, and after three dots the text starts again.
	/// </summary>
	[Fact]
	public void EllipsesAddADotEveryThirdOfASecondThenStartAgain()
	{
		Game.Island();
		PhotoControl photo = Game.Get<PhotoControl>();
		string[] texts = Enumerable.Range(0, 68).Select(i => photo.Ellipses()).ToArray();
		Assert.Equal(new[] { "Uploading", " Uploading.", "  Uploading..", "   Uploading...", "Uploading" },
			new[] { texts[0], texts[16], texts[33], texts[50], texts[67] });
	}

	/// <summary>
	/// Closed, the guide gives None and None; open, menuState 0 gives Index, 1 gives Bird with
	/// currName, and 2 gives Help.
	/// </summary>
	[Fact]
	public void PositionLogNamesTheGuideSection()
	{
		Game.Island();
		PlayerLogControl log = Game.Get<PlayerLogControl>();
		GuideGUI guide = Game.Get<GuideGUI>();
		log.GetMenuState();
		Assert.Equal(("None", "None"), (log.section, log.subsection));
		Game.Do("key 1");
		log.GetMenuState();
		Assert.Equal(("Index", "None"), (log.section, log.subsection));
		guide.menuState = 1;
		guide.currName = "Blue Jay";
		log.GetMenuState();
		Assert.Equal(("Bird", "Blue Jay"), (log.section, log.subsection));
		guide.menuState = 2;
		log.GetMenuState();
		Assert.Equal(("Help", "None"), (log.section, log.subsection));
	}

	/// <summary>
	/// The list holds uploader;file pairs separated by commas, so two pairs give two 2x2 textures.
	/// isLoading is set first so that clearing it on an empty list can be seen.
	/// </summary>
	[Fact]
	public void GalleryListGivesOnePhotoAnEntryAndAnEmptyListEndsLoading()
	{
		Game.Island();
		GalleryViewer gallery = Game.Get<GalleryViewer>();
		foreach (string name in new[] { "Ann", "Bob" })
			GameServer.images.Add(new GameServer.Image { file = name + ".png", uploader = name, png = new Texture2D(2, 2).EncodeToPNG() });
		gallery.DownloadImages("Ann;Ann.png,Bob;Bob.png");
		Game.Do("key 4", "wait 0.1");
		Assert.Equal(2, GUI.calls.Count(c => c.texture == "2x2"));
		Assert.True(Game.Shows("Ann") && Game.Shows("Bob"));
		gallery.isLoading = true;
		gallery.DownloadImages("");
		Assert.False(gallery.isLoading);
	}

	/// <summary>
	/// At the Eastern Bluebird kiosk an American Robin photo scores 0. No score is posted,
	/// Kiosk1Marker0 turns red and kioskSuccess stays false.
	/// </summary>
	[Fact]
	public void KioskSendsNothingWithoutAPhotoOrForAnotherBird()
	{
		Game.Island();
		Game.Do("look Kiosk0Button", "click 960 540");
		Assert.False(Game.Shows("judgeStyle"));
		Game.Shoot("Bird1");
		Game.Do("look Kiosk0Image", "click 960 540");
		Game.Press("addStyle");
		Game.Do("look Kiosk0Button", "click 960 540");
		Assert.True(Game.Shows("Sorry! You've misidentified the bird.\nScore: 0"));
		Game.Press("judgeConfirmStyle");
		Game.Do("wait 0.1");
		Assert.Empty(GameServer.scores);
		Assert.Equal(Color.red, Game.Get<Renderer>("Kiosk1Marker0").material.color);
		Assert.False(Game.Get<KioskControl>("Kiosk0").kioskSuccess);
	}

	[Fact]
	public void ServerDownShowsTheErrorOnTheScoreTablesAndInTheGallery()
	{
		// Requests to port 1 fail. WWW keeps the exception message as its error, and both the
		// kiosk score text and the gallery title show it.
		Game.Load(1, "http://127.0.0.1:1");
		Game.Do("wait 0.1", "key 4", "screen");
		string error = Game.Get<TextMesh>("Kiosk0Score").text;
		Assert.Contains("refused", error);
		Assert.Equal(error, Game.Drawn("galleryTitleStyle").text);
		// Once the server runs, a reload clears the error.
		Environment.SetEnvironmentVariable("WWW_SERVER", Game.server);
		Game.Press("galleryReloadStyle");
		Game.Do("wait 0.1");
		Assert.Equal("Online Gallery", Game.Drawn("galleryTitleStyle").text);
	}

	/// <summary>
	/// With uploadData off, the upload still ends in Congratulations, but the server records no
	/// rows and no images.
	/// </summary>
	[Fact]
	public void NothingIsSentWhenUploadingIsOff()
	{
		Game.Load(1);
		Game.Get<PlayerState>().uploadData = false;
		Game.Shoot("Bird0");
		Game.Do("key 3", "wait 1");
		Game.Press("uploadStyle");
		Game.Press("Yes");
		Game.Do("screen");
		Assert.True(Game.Shows("Congratulations"));
		Assert.Empty(GameServer.rows);
		Assert.Empty(GameServer.images);
	}

	/// <summary>
	/// The catalogue is read from Resources beside the build, so the test rewrites that file with
	/// two birds written with closing tags. The finally block puts the original back even when an
	/// assertion fails, and since tests run one at a time, no other test reads the rewritten file.
	/// </summary>
	[Fact]
	public void CatalogueWithClosingBirdTagsLoadsEachBirdOnce()
	{
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "birdCatalog.xml");
		string catalogue = File.ReadAllText(file);
		try
		{
			File.WriteAllText(file, "<birds><bird name=\"Blue Jay\" description=\"d\" shape=\"Jay\" texture=\"blue_jay\"></bird>"
				+ "<bird name=\"American Robin\" description=\"d\" shape=\"Thrush\" texture=\"american_robin\"></bird></birds>");
			Game.Island();
			Assert.Equal(new[] { "Blue Jay", "American Robin" }, Game.Get<GoalControl>().fullGoalSet.Keys);
		}
		finally
		{
			File.WriteAllText(file, catalogue);
		}
	}
}

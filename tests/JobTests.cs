using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One test for each job of shared/DESIGN.md, in its order.
public class JobTests
{
	/// <summary>
	/// The title scene plays one clip per slide, so the played clip shows which slide is up: Next
	/// goes from slide1 to slide2, Back returns to slide1, and three more presses of Next go
	/// through slide2 and slide3 to slide4.
	/// </summary>
	[Fact]
	public void TitleSlidesScrollInAndStartSavesTheName()
	{
		Game.Load(0);
		Game.Do("wait 0.1");
		Game.Press("SplashButtonStyle");
		Game.Do("wait 3");
		AudioSource audio = Game.Get<AudioSource>("Title");
		Assert.Equal("slide1", audio.played.name);
		Game.Press("Next");
		Game.Do("wait 5");
		Assert.Equal("slide2", audio.played.name);
		Game.Press("Back");
		Game.Do("wait 5");
		Assert.Equal("slide1", audio.played.name);
		for (int i = 0; i < 3; i++) { Game.Press("Next"); Game.Do("wait 5"); }
		Assert.Equal("slide4", audio.played.name);
		// The name field keeps 25 characters at most.
		Game.Do("type Alice Birdwatcher of the Isle");
		Game.Press("StartButtonStyle");
		// The typed text has 29 characters and loses the last four, Isle, leaving 25 that end in a
		// space. The Player-tagged object shows that Start also began play.
		Assert.Equal("Alice Birdwatcher of the ", PlayerPrefs.GetString("Player Name"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
	}

	/// <summary>
	/// Each bird's stored entry holds, at index 4, the texture loaded from the addphoto_without
	/// resource, which Resources.Load names after its path. The current goal set starts with the
	/// first bird only.
	/// </summary>
	[Fact]
	public void CatalogueFillsGoalsAndGuide()
	{
		Game.Island();
		GoalControl goals = Game.Get<GoalControl>();
		Assert.Equal(5, goals.fullGoalSet.Count);
		Assert.All(goals.scoreBirdSet.Values, v => Assert.Equal("addphoto_without", ((Texture2D)v[4]).name));
		Assert.Equal(new[] { "Eastern Bluebird" }, goals.currGoalSet.Keys);
		Assert.Equal(5, Game.Get<GuideGUI>().bookArray.length);
	}

	[Fact]
	public void MapTabShowsNameTagAndPointer()
	{
		Game.Island();
		Game.Do("goto 815 100 743", "key 1");
		Assert.True(Game.Shows("Name:\nTester"));
		Assert.Equal("Tag:" + Game.Get<PlayerState>().user, Game.Drawn("Tag:").text);
		Assert.True(Game.Shows("mapTexture"));
		// Half way along z and x: the middle of the map.
		Rect pointer = Game.Drawn("pointer").rect;
		Assert.Equal(1303.6f, pointer.x, 1);
		Assert.Equal(530, pointer.y, 1);
	}

	[Fact]
	public void BirdPagesShowEachBird()
	{
		Game.Island();
		Game.Do("key 1");
		Game.Press("Birds");
		Assert.True(Game.Shows("Eastern Bluebird"));
		Assert.True(Game.Shows("A small thrush"));
		Assert.True(Game.Shows("eastern_bluebird"));
		Assert.True(Game.Shows("addphoto_without"));
		Game.Press("menuStyle");
		Assert.True(Game.Shows("American Robin"));
		Assert.True(Game.Shows("american_robin"));
	}

	/// <summary>
	/// Bird0 is the Eastern Bluebird. Judging its reel photo marks the stored entry found at index
	/// 3, with a score above 100 at index 0, and the second okay shows the photo framed at screen
	/// size.
	/// </summary>
	[Fact]
	public void GuideJudgesAReelPhotoAndFramesIt()
	{
		Game.Island();
		Game.Shoot("Bird0");
		Game.Do("key 1");
		Game.Press("Birds");
		Game.Press("currPhotoStyle");
		Game.Press("addStyle");
		Game.Press("okayButtonStyle");
		Assert.True(Game.Shows("You correctly identified this bird!"));
		Assert.True(Game.Shows("\nDistance: "));
		UnityScript.Lang.Array stored = Game.Get<GoalControl>().scoreBirdSet["Eastern Bluebird"];
		Assert.True((bool)stored[3]);
		Assert.True((float)stored[0] > 100);
		Game.Press("okayButtonStyle");
		Assert.True(Game.Shows("1920x1080"));
		Assert.True(Game.Shows("addphoto_with"));
	}

	[Fact]
	public void HelpTabShowsTheFiveHints()
	{
		Game.Island();
		Game.Do("key 1");
		Game.Press("Help");
		Assert.Equal(5, Regex.Matches(Game.Drawn("helpStyle").text, @"\(\d\)").Count);
	}

	/// <summary>
	/// Equipping the camera narrows the view to 40 degrees and draws reticule0 over the whole
	/// screen. With a bird in view, reticule1 is drawn instead, and the shot stores the bird's name
	/// at index 1 and a distance of 25 to 35 at index 2, and logs the shot to CameraLog.php.
	/// </summary>
	[Fact]
	public void CameraZoomsAndShootsTheBirdInView()
	{
		Game.Island();
		Game.Do("look Kiosk0Image", "key 2");
		Assert.Equal(40, Camera.main.fieldOfView);
		Assert.Equal(new Rect(0, 0, 1920, 1080), Game.Drawn("reticule0").rect);
		Game.Do("look Bird1");
		Assert.True(Game.Shows("reticule1"));
		Game.Do("click 960 540", "wait 0.1");
		object[] photo = (object[])Game.Get<PhotoControl>().photoReel[0];
		Assert.Equal("American Robin", photo[1]);
		Assert.InRange((float)photo[2], 25, 35);
		Assert.Contains(GameServer.rows, r => r.StartsWith("CameraLog.php") && r.Contains("object=American Robin"));
	}

	/// <summary>
	/// Uploading the third photo, of the American Robin, stores exactly one image, with Tester as
	/// its uploader. The click at 1645 797 then removes one photo, leaving two with the Eastern
	/// Bluebird second.
	/// </summary>
	[Fact]
	public void ReelThrowsOutAndUploadsAPhoto()
	{
		Game.Island();
		Game.Shoot("Kiosk0");
		Game.Shoot("Bird0");
		Game.Shoot("Bird1");
		Game.Do("key 3");
		Assert.Equal(3, GUI.calls.Count(c => c.texture == "1920x1080"));
		// The third photo's buttons are scrolled onto the screen.
		Game.Do("mouse 960 540", "scroll 1395 0", "click 874 797", "screen");
		Assert.True(Game.Shows("Would you like to upload"));
		Game.Press("Yes");
		Assert.True(Game.Shows("Uploading"));
		Game.Do("screen");
		Assert.True(Game.Shows("Congratulations"));
		GameServer.Image image = Assert.Single(GameServer.images);
		Assert.Equal(("Tester", "American Robin"), (image.uploader, image.bird));
		Game.Press("OK");
		PhotoControl photos = Game.Get<PhotoControl>();
		Assert.False(photos.showUploadDialog);
		Game.Do("click 1645 797");
		Assert.Equal(2, photos.photoReel.length);
		Assert.Equal("Eastern Bluebird", ((object[])photos.photoReel[1])[1]);
	}

	[Fact]
	public void GalleryReloadsAndShowsUploadedPhotos()
	{
		Game.Island();
		GameServer.images.Add(new GameServer.Image { file = "A.png", uploader = "Ann", png = new Texture2D(4, 2).EncodeToPNG() });
		Game.Do("key 4");
		Assert.True(Game.Shows("Online Gallery"));
		Game.Press("galleryReloadStyle");
		Assert.True(Game.Shows("Loading..."));
		Game.Do("wait 0.1");
		Assert.True(Game.Shows("Ann"));
		Assert.True(Game.Shows("4x2"));
		Game.Press("galleryExitStyle");
		Assert.False(Game.Get<GalleryViewer>().showGallery);
	}

	/// <summary>
	/// Ann's seeded score shows on the kiosk as her name and score. After judging, the posted score
	/// carries Tester's user id and is listed after Ann's.
	/// </summary>
	[Fact]
	public void KioskJudgesAPhotoAndPostsTheScore()
	{
		Game.Load(1);
		GameServer.scores.Add(new GameServer.Score { name = "Ann", bird = "Eastern Bluebird", score = 900 });
		Game.Shoot("Bird0");
		Assert.Equal("Ann 900", Game.Get<TextMesh>("Kiosk0Score").text);
		Game.Do("look Kiosk0Image", "click 960 540");
		Game.Press("addStyle");
		// The kiosk image's texture prints as its size, so it has no name.
		Assert.Equal("1920x1080", "" + Game.Get<Renderer>("Kiosk0Image").material.mainTexture);
		Game.Do("look Kiosk0Button", "click 960 540");
		Assert.True(Game.Shows("Goal: Eastern Bluebird"));
		Assert.True(Game.Shows("You correctly identified this bird!"));
		Game.Press("judgeConfirmStyle");
		Game.Do("wait 0.1");
		GameServer.Score score = Assert.Single(GameServer.scores, s => s.name == "Tester");
		Assert.Equal(Game.Get<PlayerState>().user, score.userID);
		Assert.StartsWith("Ann 900\nTester ", Game.Get<TextMesh>("Kiosk0Score").text);
		Assert.Equal(Color.green, Game.Get<Renderer>("Kiosk3Marker0").material.color);
		Assert.Equal(Color.red, Game.Get<Renderer>("Kiosk0Marker1").material.color);
	}

	/// <summary>
	/// Over one second, at one post every half second, two rows carry the goto position, written
	/// with three decimals, and the Index section of the open guide.
	/// </summary>
	[Fact]
	public void PositionIsPostedEveryHalfSecond()
	{
		Game.Island();
		Game.Do("goto 900 100 800", "key 1", "wait 1");
		string[] rows = GameServer.rows.Where(r => r.StartsWith("PositionUpload.php")).ToArray();
		Assert.Equal(2, rows.Count(r => r.Contains("x=900.000 y=100.000 z=800.000") && r.Contains("section=Index")));
	}

	/// <summary>
	/// At speed 4, 0.4 seconds covers 4 x 0.4 = 1.6 units, checked to one decimal. By 0.8 seconds
	/// currentWaypoint has moved on to 1 and the bird has played its song.
	/// </summary>
	[Fact]
	public void BirdFliesToItsWaypointAndSings()
	{
		Game.Island();
		BirdControl bird = Game.Get<BirdControl>("Bird0");
		Vector3 start = bird.transform.position;
		Game.Do("wait 0.4");
		Assert.Equal(1.6f, Vector3.Distance(start, bird.transform.position), 1);
		Assert.Equal(4, bird.rigidbody.velocity.magnitude, 2);
		Game.Do("wait 0.4");
		Assert.Equal(1, bird.currentWaypoint);
		Assert.Equal("Eastern Bluebird song", bird.audio.played.name);
	}

	[Fact]
	public void CompassShowsTheHeadingAndHidesInTheGuide()
	{
		Game.Island();
		Game.Do("look Kiosk0Image");
		Assert.True(Game.Shows("compassSet5"));
		Game.Do("key 1", "screen");
		Assert.False(Game.Shows("compassBack"));
	}

	/// <summary>
	/// Dropping the player to y 60 sends it back to the start, 800 100 700.
	/// </summary>
	[Fact]
	public void FallenPlayerGoesBackToTheStart()
	{
		Game.Island();
		Game.Do("goto 820 60 720");
		Assert.Equal(new Vector3(800, 100, 700), Game.Get<Transform>("Player").position);
	}

	[Fact]
	public void PlayerTagIsHandedToThePositionLog()
	{
		Game.Island();
		string user = Game.Get<PlayerState>().user;
		Assert.Matches("^user[a-z0-9]{8}$", user);
		Game.Do("wait 0.5");
		// The space after the tag means a longer tag with the same start does not count as a
		// match.
		Assert.Contains(GameServer.rows, r => r.Contains("user=" + user + " "));
	}
}

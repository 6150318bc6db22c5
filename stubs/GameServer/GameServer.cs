// Stand-in for the game's web server: the seven PHP endpoints that the scripts call, whatever the
// host in their URLs. It keeps what it is sent in memory and prints a line per request. It listens
// on http://127.0.0.1:5080 unless given other URLs (--urls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GameServer
{
	public class Image
	{
		public string file, uploader, user, bird;
		public byte[] png;
	}

	public class Score
	{
		public string name, bird, userID;
		public float score;
	}

	public static readonly List<Image> images = new List<Image>();
	public static readonly List<Score> scores = new List<Score>();
	// "PositionUpload.php" or "CameraLog.php", then the row's fields.
	public static readonly List<string> rows = new List<string>();

	public static void Main(string[] args) { Start(args).WaitForShutdown(); }

	public static WebApplication Start(string[] args)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		builder.Logging.ClearProviders();
		if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
		WebApplication app = builder.Build();

		app.MapGet("/Avian/GetGallery.php", () =>
		{
			Console.WriteLine("GetGallery.php " + images.Count + " images");
			return string.Join(",", images.Select(i => i.uploader + ";" + i.file));
		});
		app.MapPost("/Avian/GetImageBytes.php", async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			Image image = images.LastOrDefault(i => i.file == form["file"]);
			Console.WriteLine("GetImageBytes.php " + form["file"] + (image == null ? " unknown" : ""));
			return image == null ? Results.NotFound() : Results.Bytes(image.png, "image/png");
		});
		app.MapPost("/Avian/ImageUpload.php", async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			IFormFile file = form.Files["file"];
			MemoryStream png = new MemoryStream();
			await file.CopyToAsync(png);
			images.Add(new Image { file = file.FileName, uploader = form["username"], user = form["user"], bird = form["bird"], png = png.ToArray() });
			Console.WriteLine("ImageUpload.php " + file.FileName + " from " + form["username"] + " (" + form["bird"] + ")");
		});
		app.MapPost("/Avian/HighScoreUpload.php", async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			scores.Add(new Score { name = form["user"], bird = form["bird"], userID = form["userID"], score = float.Parse(form["score"], CultureInfo.InvariantCulture) });
			Console.WriteLine("HighScoreUpload.php " + form["user"] + " " + form["score"] + " for " + form["bird"]);
		});
		// That bird's scores, highest first, one "name score" a line.
		app.MapPost("/Avian/HighScoreDownload.php", async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			IEnumerable<Score> table = scores.Where(s => s.bird == form["bird"]).OrderByDescending(s => s.score);
			Console.WriteLine("HighScoreDownload.php " + form["bird"]);
			return string.Join("\n", table.Select(s => s.name + " " + s.score.ToString(CultureInfo.InvariantCulture)));
		});
		app.MapPost("/Avian/PositionUpload.php", (HttpRequest request) => Row(request, "PositionUpload.php"));
		app.MapPost("/Avian/CameraLog.php", (HttpRequest request) => Row(request, "CameraLog.php"));
		app.Start();
		return app;
	}

	static async Task Row(HttpRequest request, string path)
	{
		IFormCollection form = await request.ReadFormAsync();
		string row = path + " " + string.Join(" ", form.Select(f => f.Key + "=" + f.Value));
		rows.Add(row);
		Console.WriteLine(row);
	}
}

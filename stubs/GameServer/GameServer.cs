// Stand-in for the game's server (login, register_user and scoreboard pages), answering any host name,
// so that the game reaches it through the http_proxy setting with its addresses as they are.
// Users (the name in the query, the password in the POST form) are kept in memory while it runs;
// the scoreboard is the lines of scoreboard.txt (position<TAB>name<TAB>milliseconds[<TAB>type]).
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Mvc;

public static class GameServer
{
	public static WebApplication Create(string[] args)
	{
		var app = WebApplication.Create(args);
		var users = new ConcurrentDictionary<string, string>();
		app.MapPost("/game/register_user.php", ([FromQuery] string? username, [FromForm] string? password) =>
			users.TryAdd(username ?? "", password ?? "") ? "<user inserted>" : "<user taken>").DisableAntiforgery();
		app.MapPost("/game/login.php", ([FromQuery] string? username, [FromForm] string? password) =>
			users.TryGetValue(username ?? "", out var known) && known == (password ?? "") ? "<login ok>" : "<login failed>").DisableAntiforgery();
		app.MapMethods("/game/scoreboard.php", new[] { "GET", "POST" }, () =>
			File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scoreboard.txt")));
		return app;
	}

	public static void Main(string[] args) { Create(args).Run(); }
}

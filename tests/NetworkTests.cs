/*
 * Runs the registration, login and scoreboard screens against a local HTTP server built by
 * GameServer.Create. Each test's constructor starts the server if it is not already up. The port
 * is picked once by opening a listener on port 0 and reading the port the OS chose, and
 * HttpClient's default proxy is pointed at it. A middleware records every request's query string
 * so tests can check what was sent. Fill types into the text fields in the order the last GUI pass
 * drew them, one frame per field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

public class NetworkTests : Game
{
	/// <summary>
	/// Shared by all tests and null while stopped, so ServerUp can start it again.
	/// </summary>
	static WebApplication server;
	static int port;
	static readonly List<string> queries = new List<string>();

	// The game-server stand-in on a loopback port; the game reaches it as its proxy.
	static void ServerUp()
	{
		if (server != null) return;
		// The port is chosen only once, so the proxy set below still matches after ServerDown and
		// a restart.
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		}
		server = GameServer.Create(new[] { "--urls", "http://127.0.0.1:" + port, "--Logging:LogLevel:Default=Warning" });
		// Added before StartAsync so it sees every request; it passes each one on unchanged.
		server.Use((context, next) => { queries.Add(context.Request.QueryString.Value); return next(context); });
		server.StartAsync().Wait();
	}

	static void ServerDown()
	{
		server.StopAsync().Wait();
		server = null;
	}

	public NetworkTests() { ServerUp(); }

	static void Fill(params string[] texts)
	{
		// Texts are matched to fields by draw order, so they must follow the screen's field order.
		var fields = GUI.LastPass.Where(i => i.kind.Contains("Field")).ToList();
		for (int n = 0; n < texts.Length; n++)
		{
			var r = fields[n].rect;
			// Clicks just inside the field's top-left corner to focus it before the text is typed.
			GUI.click = new Vector2(r.x + 1, r.y + 1);
			GUI.typed = texts[n];
			Engine.Frame();
		}
	}

	static void Register(string name, string password, string repeat)
	{
		Start("Registration");
		Engine.Frame();
		Fill(name, password, repeat);
		Click("Button", "submit");
	}

	[Fact]
	public void RegistrationChecksThePasswordsAndTheName()
	{
		// A random suffix keeps the name new to the server, so the first registration can succeed.
		var name = "reg" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Register(name, "pw", "px");
		Engine.Frame();
		Assert.NotNull(Item("Label", "Passwords don't match"));
		Assert.DoesNotContain(Engine.LogLines, l => l.StartsWith("<"));
		Register(name, "pw", "pw");
		// The spinner shows while the reply is pending; one more frame completes the registration.
		Assert.NotNull(Item("Texture", "spinnerTexture"));
		Engine.Frame();
		Assert.Equal(name, PlayerPrefs.GetString("username"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Registering the same name again, even with a new password, must be refused.
		Register(name, "other", "other");
		Engine.Frame();
		Assert.NotNull(Item("Label", "Username taken"));
		Click("Button", "back");
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void LoginNeedsTheRegisteredPassword()
	{
		var name = "log" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Register(name, "secret", "secret");
		Engine.Frame();
		Start("Login");
		Engine.Frame();
		Fill(name, "wrong");
		Click("Button", "login");
		Engine.Frame();
		Assert.NotNull(Item("Label", "Incorrect Username or Password"));
		Assert.Equal("", PlayerPrefs.GetString("username"));
		Start("Login");
		Engine.Frame();
		Fill(name, "secret");
		Click("Button", "login");
		Engine.Frame();
		Assert.Equal(name, PlayerPrefs.GetString("username"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The password must not appear in any recorded query string.
		Assert.DoesNotContain(queries, q => q.Contains("secret"));
		Run("level Login", "frames 1");
		Click("Button", "register");
		Assert.Equal("Registration", Application.loadedLevelName);
		Run("level Login", "frames 1");
		Click("Button", "back");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ScoreboardShowsTenRowsWithTimesAndTypes()
	{
		Start("Scoreboard");
		Run("frames 2");
		var labels = GUI.LastPass.Where(i => i.kind == "Label").ToList();
		// Ten rows of three labels each: rank, name and time.
		Assert.Equal(30, labels.Count);
		Assert.Equal(new[] { "1", "marko", "01:01.23" }, labels.Take(3).Select(l => l.text));
		Assert.Equal(new[] { "10", "dino", "01:18.44" }, labels.Skip(27).Select(l => l.text));
		// The second row's first label is red, while the first row's is white.
		Assert.Equal(Color.red, labels[3].color);
		Assert.Equal(Color.white, labels[0].color);
		Click("Button", "web");
		Assert.True(Logged("[url] http://www.game-server.example/site/"));
		Click("Button", "back");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ScoreboardWithoutTheServerSaysSo()
	{
		// Stopped here and restarted in finally, so later tests in the class still find the
		// server.
		ServerDown();
		try
		{
			Start("Scoreboard");
			Run("frames 2");
			Assert.NotNull(Item("Label", "No Internet Connection"));
		}
		finally { ServerUp(); }
	}
}

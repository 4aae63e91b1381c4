/*
 * The launcher (scene "BetaLauncher") against the launcher server stand-in
 * (stubs/LauncherServer/launcher_server.py), which each test starts on a free port of this machine
 * and points the launcher at with LAUNCHER_SERVER_URL: the version label, the update check, the
 * chapters' pages from the server and the chapter buttons that open them; the server down.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class LauncherTests : Play
{
	Process _server;
	readonly string _data = Path.Combine(Path.GetTempPath(), "launcher-values-" + Environment.ProcessId + ".txt");

	public override void Dispose()
	{
		if (_server != null && !_server.HasExited)
			_server.Kill();
		File.Delete(_data);
		Environment.SetEnvironmentVariable(LauncherUtils.SERVER_URL_VARIABLE, null);
		base.Dispose();
	}

	static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	// Starts the server stand-in with the given KEY=VALUE lines, or only points the launcher at a
	// free port where nothing answers.
	void Server(string values)
	{
		int port = FreePort();
		Environment.SetEnvironmentVariable(LauncherUtils.SERVER_URL_VARIABLE, "http://127.0.0.1:" + port + "/");
		if (values == null)
			return;
		File.WriteAllText(_data, values);
		string script = Path.Combine(Application.dataPath, "..", "stubs", "LauncherServer", "launcher_server.py");
		ProcessStartInfo start = new ProcessStartInfo("python3") { RedirectStandardOutput = true, UseShellExecute = false };
		start.ArgumentList.Add(script);
		start.ArgumentList.Add(port.ToString());
		start.ArgumentList.Add(_data);
		_server = Process.Start(start);
		_server.StandardOutput.ReadLine();   // it prints once it listens
	}

	static void ClickOn(string name)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		Click(point.x, point.y);
	}

	[Fact]
	public void TheLauncherShowsItsVersionFindsTheUpdateAndOpensTheServersPages()
	{
		Server("Eymerich01ServerVersion=1.7\nEymerich02WebPage=http://pages.example/two\nEymerich03WebPage=http://pages.example/three\nEymerich04WebPage=http://pages.example/four\n");
		string output = Printed(() =>
		{
			Boot<LauncherEntryPoint>("BetaLauncher");
			Seconds(1);
			ClickOn("Chapter3");
		});

		Assert.Equal("v. 1.6", GameObject.Find("TextVersion").guiText.text);
		Assert.True(LauncherEntryPoint.ServerVersionKnown);
		Assert.True(LauncherEntryPoint.ToUpdate);
		Assert.Equal(new[] { "http://pages.example/two", "http://pages.example/three", "http://pages.example/four" }, EymerichSystemConstants.EYMERICH_DEFAULT_WEB_PAGES[2..5]);
		Assert.Contains("[url] http://pages.example/three", output);
		Assert.DoesNotContain("[error]", output);
	}

	[Fact]
	public void WithTheServerDownTheLauncherKeepsItsDefaultsAndLogsTheError()
	{
		Server(null);
		string[] defaults = (string[])EymerichSystemConstants.EYMERICH_DEFAULT_WEB_PAGES.Clone();
		string output = Printed(() =>
		{
			Boot<LauncherEntryPoint>("BetaLauncher");
			Seconds(1);
			ClickOn("Chapter2");
		});

		Assert.Equal("v. 1.6", GameObject.Find("TextVersion").guiText.text);
		Assert.True(LauncherEntryPoint.ServerVersionKnown);
		Assert.False(LauncherEntryPoint.ToUpdate);
		Assert.Equal(defaults, EymerichSystemConstants.EYMERICH_DEFAULT_WEB_PAGES);
		Assert.Contains("[error] WWW ERROR", output);
		Assert.Contains("[url] " + defaults[2], output);
	}

	// The server's two answers as LauncherUtils hands them on: a key it holds (the same version as
	// the launcher's: no update) and a key it doesn't hold (an error reply).
	[Fact]
	public void LauncherUtilsHandsOnTheServersValueOrItsErrorReply()
	{
		Server("Eymerich01ServerVersion=1.6\n");
		Boot<LauncherEntryPoint>("BetaLauncher");
		Frames(2);
		Assert.True(LauncherEntryPoint.ServerVersionKnown);
		Assert.False(LauncherEntryPoint.ToUpdate);

		LauncherUtils utils = new LauncherUtils();
		utils.SetUp(EymerichSystemConstants.EYMERICH_REGISTRY_PATH, EymerichSystemConstants.EYMERICH_WEBSERVER_URL);
		WWWResponse known = null, unknown = null;
		utils.GetServerValue("Eymerich01ServerVersion", r => known = r);
		utils.GetServerValue("Eymerich09WebPage", r => unknown = r);
		Frames(2);
		Assert.False(known.HasError());
		Assert.Equal("1.6", known.Value);
		Assert.True(unknown.HasError());
		Assert.Equal("Key not found: Eymerich09WebPage", unknown.error);
		Assert.Equal(string.Empty, unknown.Value);
	}

	[Fact]
	public void VersionsCompareNumberByNumber()
	{
		LauncherUtils utils = new LauncherUtils();
		Assert.True(utils.VersionsCompareGreater("1.6", "1.7"));
		Assert.False(utils.VersionsCompareGreater("1.6", "1.6"));
		Assert.False(utils.VersionsCompareGreater("1.7", "1.6"));
		Assert.True(utils.VersionsCompareGreater("1.9", "1.10"));
		Assert.False(utils.VersionsCompareGreater("2", "1.10"));
		Assert.True(utils.VersionsCompareGreater("1.6", "1.6.1"));
		Assert.False(utils.VersionsCompareGreater("1.6", "1.6.0"));
		Assert.False(utils.VersionsCompareGreater("1,6", "1.6"));
		Assert.True(utils.VersionsCompareGreater("-1", "0.1"));
	}
}

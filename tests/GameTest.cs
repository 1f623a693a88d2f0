using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, PlayerPrefs file and analytics log. The network checks ask
/// http://google.com; the proxy setting sends them to a server on this machine that answers 200
/// while Online and 503 otherwise.
/// </summary>
public abstract class GameTest {

	static readonly string prefsFile = Path.Combine (Path.GetTempPath (), "naval-tests-" + Environment.ProcessId + ".json");
	protected static volatile bool Online = true;

	static GameTest () {
		Environment.SetEnvironmentVariable ("NAVAL_PREFS", prefsFile);
		Scenes.Register ();
		TcpListener server = new TcpListener (IPAddress.Loopback, 0);
		server.Start ();
		new Thread (() => {
			while (true) {
				using (TcpClient client = server.AcceptTcpClient ()) {
					NetworkStream stream = client.GetStream ();
					StreamReader reader = new StreamReader (stream);
					while (!string.IsNullOrEmpty (reader.ReadLine ())) {
					}
					byte[] answer = System.Text.Encoding.ASCII.GetBytes ((Online ? "HTTP/1.1 200 OK" : "HTTP/1.1 503 Unavailable") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
					stream.Write (answer, 0, answer.Length);
				}
			}
		}) { IsBackground = true }.Start ();
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + ((IPEndPoint) server.LocalEndpoint).Port);
	}

	protected GameTest () {
		Engine.Reset ();
		File.Delete (prefsFile);
		Globals.sscManager = null;
		Globals.PlayerShipType = 0;
		Globals.PlayerName = "USER NAME";
		GA.Events.Clear ();
		Online = true;
	}

	protected static void Load (int scene) {
		SceneManager.LoadScene (scene);
		Engine.Step ();
	}

	/// <summary>
	/// Ends the run the way a player closing the app does, and loads the menu as a new run would.
	/// </summary>
	protected static void Restart () {
		Engine.SendQuit ();
		Engine.Reset ();
		Globals.sscManager = null;
		Load (0);
	}

	protected static void Wait (float seconds) {
		Engine.Run (seconds);
	}

	protected static T Find<T> (string name) where T : Component {
		T found = Commands.Find<T> (name);
		Assert.True (found != null, "no active " + typeof (T).Name + " " + name);
		return found;
	}

	protected static void Click (string name) {
		Assert.True (Find<Button> (name).interactable, name + " is not interactable");
		Commands.Click (name);
	}

	protected static string TextOf (string name) {
		return Find<Text> (name).text;
	}

	protected static bool Shown (string name) {
		return Commands.Find<Component> (name) != null;
	}

	protected static List<Dictionary<string, string>> Tracked (string name) {
		return GA.Events.Where (e => e.Key == name).Select (e => e.Value).ToList ();
	}

	protected static List<ShipBuilder> Ships () {
		return Engine.Objects.Where (g => g.activeInHierarchy && g.GetComponent<ShipBuilder> () != null).Select (g => g.GetComponent<ShipBuilder> ()).ToList ();
	}

	protected static ShipBuilder Player () {
		return Ships ().Single (s => s.CompareTag ("Player"));
	}

	protected static T Field<T> (object target, string name) {
		return (T) Scenes.FieldOf (target, name).GetValue (target);
	}

	/// <summary>
	/// A ball from the cannon pool fired from one point to another with the shooter's tag, as a
	/// cannon slot fires it.
	/// </summary>
	protected static CannonBallBehaviour Shoot (string shooterTag, Vector3 from, Vector3 to) {
		CannonBallBehaviour ball = ObjectFactory.Instance.RequestObjectFromPoolCode ("CannonPool").GetComponent<CannonBallBehaviour> ();
		ball.SetShooterTag (shooterTag);
		ball.transform.position = from;
		ball.FireBallTo (to);
		return ball;
	}
}

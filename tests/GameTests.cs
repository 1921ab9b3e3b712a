using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's world is one static scene.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, run frame by frame through the scene that example/ builds.
/// </summary>
public class GameTests {
	private readonly StringWriter sound = new StringWriter ();
	private readonly GameObject gameControllerObject;
	private readonly GameObject playerObject;
	private readonly Player player;

	public GameTests()
	{
		// Must come before Build so that sounds played from the first frame are captured.
		Console.SetOut (sound);
		(gameControllerObject, playerObject) = Scene.Build ();
		player = playerObject.GetComponent<Player> ();
		// One empty frame, so every behaviour has had Awake, Start and a first Update before the
		// test presses anything.
		Run (0.02f);
	}

	void Run(float seconds, params KeyCode[] keys)
	{
		// Rounds so that float division still gives whole frames: 0.1 gives 5 frames and 0.6 gives
		// 30.
		for (int i = 0; i < Math.Round (seconds / 0.02f); i++)
			Engine.RunFrame (0.02f, keys);
	}

	//Makes a wave as the game does: a clone of the scene's wave prefab, set up by CreateNewWave
	Wave MakeWave(WaveType waveType, int level, Direction direction, Vector3 position, float velocity, float reboundLocation)
	{
		// The prefab is inactive and would never run, so it is cloned, and the clone starts
		// active; CreateNewWave then configures the clone's own copy of Wave.
		GameObject wave = Object.Instantiate (player.waveShot, position, Quaternion.Euler (Vector3.zero));
		Wave.CreateNewWave (wave, waveType, level, direction, velocity, reboundLocation);
		return wave.GetComponent<Wave> ();
	}

	static string TextureOf(Component component) => component.GetComponent<Renderer> ().material.mainTexture.name;

	static void AssertAt(float x, float z, Component component)
	{
		// Compared to three decimal places, because positions build up in float steps.
		Assert.Equal (x, component.transform.position.x, 3);
		Assert.Equal (z, component.transform.position.z, 3);
	}

	string UIText => gameControllerObject.GetComponent<GameController> ().uiText.GetComponent<Text> ().text;

	[Fact]
	public void ArrowKeyTurnsTheSpeaker()
	{
		Run (0.02f, KeyCode.LeftArrow);
		Assert.Equal (180.0f, playerObject.transform.rotation.eulerAngles.y);
		Assert.Equal (Direction.Left, player.playerDirection);
		Assert.Contains ("♪ Speaker Turn", sound.ToString ());
	}

	[Fact]
	public void HoldingSpaceChargesUpToLevelFour()
	{
		// Each step holds Space for 25 frames; the repeated 4 checks that charging stops at level
		// four after two seconds.
		foreach (int level in new[] { 2, 3, 4, 4 })
		{
			Run (0.5f, KeyCode.Space);
			Assert.Equal ("Charge " + level, player.chargeLevelAdS.GetComponent<AudioSource> ().clip.name);
			Assert.Equal ("Speaker" + level, TextureOf (player));
		}
		Assert.Contains ("♪ Speaker Charging", sound.ToString ());
	}

	[Fact]
	public void ReleasingSpaceFiresOneWaveThenCoolsDown()
	{
		Run (0.02f, KeyCode.LeftArrow);
		Run (0.6f, KeyCode.Space);
		Run (0.02f);
		// The wave is made during the release frame's Update, after the engine has listed the
		// behaviours, so it first moves in the next frame: five frames of 0.02 s at 8 a second
		// give the 0.8.
		Run (0.1f);
		Wave left = Assert.Single (Object.FindObjectsOfType<Wave> ());
		Assert.Equal (2, left.Level);
		// From the Left spawn point at (0, 0, -1.5), twice as fast as upward: 8 a second.
		AssertAt (0.0f, -2.3f, left);
		Assert.Equal ("Speaker0", TextureOf (player));
		Assert.Contains ("♪ Level 2 Blast", sound.ToString ());

		// A press and release during the cool-down fires nothing.
		Run (0.2f, KeyCode.Space);
		Run (0.02f);
		Assert.Single (Object.FindObjectsOfType<Wave> ());

		// After this wait, a single frame of Space charges level 1 again.
		Run (0.3f);
		Run (0.02f, KeyCode.UpArrow);
		Run (0.02f, KeyCode.Space);
		Assert.Equal ("Speaker1", TextureOf (player));
		Run (0.02f);
		Run (0.1f);
		Wave up = Object.FindObjectsOfType<Wave> ().Single (w => w != left);
		Assert.Equal (1, up.Level);
		AssertAt (-1.9f, 0.0f, up);
	}

	[Fact]
	public void EnemyWavesComeOnTheTimerAndTheChallengeRises()
	{
		// A fresh scene whose inspector sends a wave every tenth of a second and raises the
		// challenge after a second, from level 4.
		GameController gameController = Scene.Build ().gameController.GetComponent<GameController> ();
		gameController.enemySpawnRate = 1000.0f;
		gameController.challengeLevel = 4;
		gameController.challengeIncrease = 10.0f;
		// Build reset the clock to 0, so these four frames reach 0.08 s, too early for a wave.
		Run (0.08f);
		Assert.Empty (Object.FindObjectsOfType<Wave> ());
		// 0.96 s in total, still below the one second after which the challenge rises; 1.02 s
		// below.
		Run (0.88f);
		Assert.Equal (4, gameController.challengeLevel);
		Run (0.06f);
		Assert.Equal (5, gameController.challengeLevel);
		Assert.Equal (1.2f, gameController.spawnVelocity, 3);
		// From level 5 on, waves come twice as often.
		Assert.Equal (2000.0f, gameController.enemySpawnRate);

		Run (1.0f);
		Wave[] waves = Object.FindObjectsOfType<Wave> ();
		// Each wave played "Enemy Wave" once and none has ended yet, since no "Reverb" was heard.
		Assert.Equal (sound.ToString ().Split ("♪ Enemy Wave").Length - 1, waves.Length);
		Assert.DoesNotContain ("♪ Reverb", sound.ToString ());
		foreach (Wave wave in waves)
		{
			Assert.Equal ("WaveEnemy", wave.gameObject.tag);
			Assert.InRange (wave.Level, 1, 4);
			// On the way from a spawn point to the centre.
			Vector3 p = wave.transform.position;
			// Same axis as the spawn point and between it and the centre: a wave at (0, 0, 6)
			// against the point (0, 0, 12) gives 0.5.
			Assert.Contains (gameController.enemySpawnPoints, point => (point.transform.position.x == 0) == (p.x == 0) &&
				(point.transform.position.z == 0) == (p.z == 0) && (p.x + p.z) / (point.transform.position.x + point.transform.position.z) is > 0 and <= 1);
		}
	}

	[Fact]
	public void EnemyWaveThatReachesTheSpeakerTakesItsLevel()
	{
		// The wave starts at x = -2 and moves Down at 1 a second; colliders of size 1 overlap once
		// the gap is under 1, in the 51st frame, and the level-3 hit takes health from 10 to 7.
		MakeWave (WaveType.Enemy, 3, Direction.Down, new Vector3 (-2.0f, 0, 0), 1.0f, 0.0f);
		Run (1.1f);
		Assert.Equal (7, player.health);
		Assert.Empty (Object.FindObjectsOfType<Wave> ());
		Assert.Contains ("♪ Player Hit Static", sound.ToString ());
		Assert.Equal ("Health : 7\nTime : 0:01", UIText);
	}

	[Fact]
	public void AtZeroHealthTheGameIsOver()
	{
		// Waves of level 4 at x = -2, -3 and -4 hit about a second apart; the third hit, near 3 s,
		// brings health to 0.
		for (int i = 0; i < 3; i++)
			MakeWave (WaveType.Enemy, 4, Direction.Down, new Vector3 (-2.0f - i, 0, 0), 1.0f, 0.0f);
		Run (3.1f);
		Assert.Equal ("Health : 0\nTime : 0:03", UIText);
		Assert.Contains ("♪ Game Over", sound.ToString ());
		Assert.False (playerObject.activeSelf);

		// After twenty more seconds the text still reads 0:03.
		Run (20.0f);
		Assert.Empty (Object.FindObjectsOfType<Wave> ());
		Assert.Equal ("Health : 0\nTime : 0:03", UIText);
	}

	[Fact]
	public void MeetingWavesLoseEachOthersLevel()
	{
		// Each pair starts 1.5 apart and closes at 2 a second, so each touches after about 0.25 s:
		// 4 - 1 leaves 3 and ends the enemy wave; 1 - 3 ends the player wave and leaves the enemy
		// 2.
		Wave stronger = MakeWave (WaveType.Player, 4, Direction.Up, new Vector3 (-1.5f, 0, 0), 1.0f, -5.0f);
		MakeWave (WaveType.Enemy, 1, Direction.Down, new Vector3 (-3.0f, 0, 0), 1.0f, 0.0f);
		MakeWave (WaveType.Player, 1, Direction.Right, new Vector3 (0, 0, 1.5f), 1.0f, 10.0f);
		Wave shrunk = MakeWave (WaveType.Enemy, 3, Direction.Left, new Vector3 (0, 0, 3.0f), 1.0f, 0.0f);
		Run (0.4f);
		// Only Player waves react in OnTriggerEnter, so each meeting is settled once even though
		// both waves receive the call.
		Assert.Equal (new[] { stronger, shrunk }, Object.FindObjectsOfType<Wave> ());
		Assert.Equal (3, stronger.Level);
		Assert.Equal ("WavePlayer3", TextureOf (stronger));
		Assert.Equal (2, shrunk.Level);
		Assert.Equal ("WaveEnemy2", TextureOf (shrunk));
		Assert.Contains ("♪ Wave Shrunk", sound.ToString ());
		Assert.Equal (2, sound.ToString ().Split ("♪ Wave Destroyed").Length - 1);
		Assert.Equal (2, Object.FindObjectsOfType<DestroyedWaveScript> ().Length);
		Run (0.6f);
		Assert.Empty (Object.FindObjectsOfType<DestroyedWaveScript> ());
	}

	[Fact]
	public void PlayerWaveEndsAtItsReboundPoint()
	{
		Run (0.02f, KeyCode.RightArrow);
		Run (0.02f, KeyCode.Space);
		Run (0.02f);
		// The level-1 wave from z = 1.5 moves at 8 a second, so it is at 9.5 after 50 frames.
		Run (1.0f);
		AssertAt (0.0f, 9.5f, Assert.Single (Object.FindObjectsOfType<Wave> ()));
		// Steps of 0.16 reach 9.66, 9.82, 9.98 and then 10.14, which passes the rebound at 10, so
		// the _DestroyedWave is left at 10.14.
		Run (0.1f);
		Assert.Empty (Object.FindObjectsOfType<Wave> ());
		Assert.Contains ("♪ Reverb", sound.ToString ());
		Assert.InRange (Assert.Single (Object.FindObjectsOfType<DestroyedWaveScript> ()).transform.position.z, 10.0f, 10.2f);
	}
}

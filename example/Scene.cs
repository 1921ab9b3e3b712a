using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds, in a fresh scene of the stand-in, what the game's Unity scene and its inspector hold.
/// </summary>
public static class Scene {
	public static (GameObject gameController, GameObject player) Build()
	{
		Engine.NewScene ();

		GameObject wave = new GameObject ("Wave");
		wave.AddComponent<Wave> ();
		wave.AddComponent<Renderer> ();
		wave.AddComponent<AudioSource> ();
		wave.AddComponent<Collider> ();
		wave.transform.rotation = Quaternion.Euler (new Vector3 (90.0f, 0.0f, 0.0f));
		// While inactive it gets no Awake, Start or Update and takes part in no collision, yet
		// Resources.Load can find it by name; clones made by Instantiate start active.
		wave.SetActive (false);

		GameObject destroyedWave = new GameObject ("_DestroyedWave");
		destroyedWave.AddComponent<AudioSource> ();
		destroyedWave.AddComponent<DestroyedWaveScript> ();
		destroyedWave.SetActive (false);

		GameObject playerObject = new GameObject ("Player");
		playerObject.AddComponent<Renderer> ();
		playerObject.AddComponent<Collider> ();
		Player player = playerObject.AddComponent<Player> ();
		player.health = 10;
		player.chargeLevelTime = 50.0f;
		player.coolDown = 50.0f;
		player.playerWaveVelocity = 4.0f;
		// Spawn points at (-1.5, 0, 0), (1.5, 0, 0), (0, 0, -1.5), (0, 0, 1.5); the rebound points
		// below put the Right one at (0, 0, 10).
		player.spawnPoints = Points (1.5f, 1.5f);
		player.reboundPoints = Points (5.0f, 10.0f);
		// Starts with no clip, so Play on it writes nothing until a clip is set.
		player.chargeLevelAdS = Speaker (null);
		player.chargingAds = Speaker ("Speaker Charging");
		player.turnAds = Speaker ("Speaker Turn");
		player.damageAds = Speaker ("Player Hit Static");
		player.waveShot = wave;

		GameObject uiText = new GameObject ("UIText");
		uiText.AddComponent<Text> ();

		GameObject gameControllerObject = new GameObject ("GameController");
		GameController gameController = gameControllerObject.AddComponent<GameController> ();
		gameController.uiText = uiText;
		gameController.player = playerObject;
		gameController.wavePrefab = wave;
		gameController.enemySpawnPoints = Points (6.0f, 12.0f);
		gameController.enemySpawnRate = 10.0f;
		gameController.spawnVelocity = 1.0f;
		gameController.challengeLevel = 1;
		gameController.challengeIncrease = 300.0f;

		return (gameControllerObject, playerObject);
	}

	//Empty objects at -x, +x, -z and +z: the Up, Down, Left, Right order of both scripts
	static GameObject[] Points(float x, float z)
	{
		Vector3[] positions = { new Vector3 (-x, 0, 0), new Vector3 (x, 0, 0), new Vector3 (0, 0, -z), new Vector3 (0, 0, z) };
		GameObject[] points = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			points [i] = new GameObject ("Point");
			points [i].transform.position = positions [i];
		}
		return points;
	}

	static GameObject Speaker(string clip)
	{
		GameObject speaker = new GameObject ("Speaker");
		// With no matching .wav file, Load gives null and this speaker stays silent.
		speaker.AddComponent<AudioSource> ().clip = clip == null ? null : Resources.Load<AudioClip> (clip);
		return speaker;
	}
}

/*
 * Awake loads shared textures, audio clips and tuning arrays into static fields, which Player
 * reads for its charge textures and sounds. It also caches the four enemy spawn positions. Each
 * frame, Update first checks the player's health to decide whether the game is over. While the
 * game is playing, it advances the score and challenge timers, raises the difficulty and spawns
 * enemy waves at a random spawn point. In both states it writes health and elapsed time to the UI
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public GameObject uiText;
	public GameObject player;
	public GameObject[] enemySpawnPoints;
	public GameObject wavePrefab;
	public static Texture waveTex0;
	public static Texture[] playerWaveTex;
	public static Texture[] enemyWaveTex;
	public static Texture[] chargeTex;
	public static float playerWaveCBL;
	public static float[] enemyWaveCBL;
	public static float[] waveLevelOffsetDivider;

	public static AudioClip[] waveShotAudio;
	public static AudioClip[] waveChargeAudio;
	public static AudioClip reverbAudio;
	public static AudioClip waveShrinkAudio;
	public static AudioClip waveDestroyAudio;
	public static AudioClip playerHitAudio;
	public static AudioClip gameOverAudio;

	public static GameObject destroyedWave;

	private Vector3[] enemySpawnLocations;
	private Vector3 waveShotRotation;
	private Direction spawnDirection;
	private float enemySpawnTime;
	private float spawnTimer;
    private int velocityMultiplier;
	private float challengeTimer;
	private float scoreTimer;
	private GameState gameState;

    public float enemySpawnRate;
    public float spawnVelocity;
    public int challengeLevel;
    public float challengeIncrease;

    private Vector3 waveRotation;

    // Use this for initialization
    void Awake()
    {
		playerWaveTex = new Texture[4];
		playerWaveTex [0] = Resources.Load<Texture>("WavePlayer1");
		playerWaveTex [1] = Resources.Load<Texture>("WavePlayer2");
		playerWaveTex [2] = Resources.Load<Texture>("WavePlayer3");
		playerWaveTex [3] = Resources.Load<Texture>("WavePlayer4");

		enemyWaveTex = new Texture[4];
		enemyWaveTex [0] = Resources.Load<Texture>("WaveEnemy1");
		enemyWaveTex [1] = Resources.Load<Texture>("WaveEnemy2");
		enemyWaveTex [2] = Resources.Load<Texture>("WaveEnemy3");
		enemyWaveTex [3] = Resources.Load<Texture>("WaveEnemy4");

		// There are five entries because Player shows index 0 during cool down and indexes 1–4 by
		// charge level.
		chargeTex = new Texture[5];
		chargeTex[0] = Resources.Load<Texture>("Speaker0");
		chargeTex[1] = Resources.Load<Texture>("Speaker1");
		chargeTex[2] = Resources.Load<Texture>("Speaker2");
		chargeTex[3] = Resources.Load<Texture>("Speaker3");
		chargeTex[4] = Resources.Load<Texture>("Speaker4");

		waveShotAudio = new AudioClip[5];
		waveShotAudio [0] = Resources.Load<AudioClip> ("Level 1 Blast");
		waveShotAudio [1] = Resources.Load<AudioClip> ("Level 2 Blast");
		waveShotAudio [2] = Resources.Load<AudioClip> ("Level 3 Blast");
		waveShotAudio [3] = Resources.Load<AudioClip> ("Level 4 Blast");
		waveShotAudio [4] = Resources.Load<AudioClip> ("Enemy Wave");

		// Player reads this array at chargeLevel - 2 when it reaches levels 2–4, so three clips
		// cover every level-up.
		waveChargeAudio = new AudioClip[3];
		waveChargeAudio [0] = Resources.Load<AudioClip> ("Charge 2");
		waveChargeAudio [1] = Resources.Load<AudioClip> ("Charge 3");
		waveChargeAudio [2] = Resources.Load<AudioClip> ("Charge 4");

		reverbAudio = Resources.Load<AudioClip> ("Reverb");
		waveShrinkAudio = Resources.Load<AudioClip> ("Wave Shrunk");
		waveDestroyAudio = Resources.Load<AudioClip> ("Wave Destroyed");
		playerHitAudio = Resources.Load<AudioClip> ("Player Hit Static");
		gameOverAudio = Resources.Load<AudioClip> ("Game Over");

        playerWaveCBL = -0.46f;
		enemyWaveCBL = new float[4] {-0.12f, 0.0f, 0.12f, 0.26f};
		waveLevelOffsetDivider = new float[4] { 2.0f, 3.0f, 5.0f, 12.0f };

        // At least four spawn points must be assigned in the inspector, or these lines throw
        // IndexOutOfRangeException.
        enemySpawnLocations = new Vector3[4];
        enemySpawnLocations[0] = enemySpawnPoints[0].transform.position;
        enemySpawnLocations[1] = enemySpawnPoints[1].transform.position;
        enemySpawnLocations[2] = enemySpawnPoints[2].transform.position;
        enemySpawnLocations[3] = enemySpawnPoints[3].transform.position;
		
		destroyedWave = Resources.Load<GameObject> ("_DestroyedWave");

        // Only the z angle is overwritten later by SetRandomSpawn, so x and y keep the prefab's
        // values.
        waveShotRotation = wavePrefab.transform.rotation.eulerAngles;
        spawnDirection = Direction.Down;

        // This uses the inspector's enemySpawnRate. A rate of 0 makes enemySpawnTime infinite, and
        // no wave ever spawns.
        SetEnemySpawnTime();
        spawnTimer = 0;
        velocityMultiplier = 1;
		scoreTimer = 0;
		challengeTimer = 0;
		gameState = GameState.Playing;
    }

    // Update is called once per frame
    void Update() {
		// The state check runs before the switch, so timers stop on the same frame that health
		// reaches zero.
		UpdateGameState ();

		switch(gameState)
		{
		case GameState.Playing:
			scoreTimer += Time.deltaTime;
			// The challenge and spawn timers run at ten units per second. For example,
			// enemySpawnRate 100 gives enemySpawnTime 10, which is one spawn per second.
			challengeTimer += Time.deltaTime * 10.0f;
			UpdateChallengeLevel();

			spawnTimer += Time.deltaTime * 10.0f;

	        if (spawnTimer >= enemySpawnTime)
	        {
	            SpawnEnemyWave();
	            // This resets to zero rather than subtracting, so any overshoot past
	            // enemySpawnTime is dropped.
	            spawnTimer = 0;
	        }
			break;

		case GameState.GameOver:
			break;
		}
		// The UI still updates after game over, so the clock stays frozen at the final score time.
		UpdateUIText ();
    }

	void UpdateUIText()
	{
		string text = "Health : " + player.GetComponent<Player>().health + "\n" +
			"Time : " +  GetTime();
		uiText.GetComponent<Text> ().text = text;
	}

	void UpdateGameState()
	{
		if(gameState == GameState.Playing && player.GetComponent<Player>().Health <= 0)
		{
			gameState = GameState.GameOver;
		}
	}

	void UpdateChallengeLevel()
	{
		if(challengeTimer >= challengeIncrease)
		{
			challengeTimer = 0f;
			challengeLevel ++;
			// Integer division makes the factor 1 for levels 2–4, 2 for levels 5–8 and 3 for
			// levels 9–12. Because the factor multiplies the current rate, the rate compounds: it
			// doubles at each increase from level 5 on.
			enemySpawnRate *= (challengeLevel - 1) / 4 + 1;

			// Each step adds 20% until the velocity reaches 10, and the last step can overshoot (9
			// becomes 10.8).
			if(spawnVelocity < 10.0f)
				spawnVelocity *= 1.2f;
			SetEnemySpawnTime ();
		}
	}

	string GetTime()
	{
		string time;
		// For example, scoreTimer 125.7 floors to 125, which gives "2:05".
		int totalSeconds = (int)Mathf.Floor (scoreTimer);
		int minutes = totalSeconds / 60;
		time = minutes + ":";
		int seconds = totalSeconds % 60;
		time += seconds.ToString ("00");
		return time;
	}

	void SetEnemySpawnTime()
	{
		//The Time Between Spawns changes depending on the Enemy Spawn Rate
		enemySpawnTime = 1000.0f / enemySpawnRate;
		// The clamp stops a very high rate from shrinking the spawn interval below one timer unit.
		if (enemySpawnTime < 1.0f)
			enemySpawnTime = 1.0f;
	}

	/// <summary>
	/// SetRandomSpawn runs first because it sets waveShotRotation, spawnDirection and
	/// velocityMultiplier, all of which the CreateNewWave call reads.
	/// </summary>
	void SpawnEnemyWave()
	{
		//Set a Random spawn point
		int selectedSpawn = SetRandomSpawn ();
		//Create a new Wave with a random value of 1 - 4
		Wave.CreateNewWave(
			Instantiate(wavePrefab, enemySpawnLocations[selectedSpawn], Quaternion.Euler(waveShotRotation)), 
			WaveType.Enemy, 
			RandomRangeInt(1, 4), 
			spawnDirection, 
			spawnVelocity * velocityMultiplier,
			0.0f);
    }

	int RandomRangeInt(float min, float max)
	{
		// Random.Range with floats includes both ends, so x lies in [min, max + 1]. Flooring gives
		// min..max, and the rare exact max + 1 is retried. For (1, 4), x lies in [1, 5] and floors
		// to 1–4.
		float x = UnityEngine.Random.Range (min - 1.0f, max) + 1.0f;

		//Returns a Random Int from the given Range (Max Inclusive)
		if(x != max + 1.0f)
			return (int)Mathf.Floor (x);
		else
			return RandomRangeInt(min, max);
	}

	//Selects Random Spawn and Sets the WaveRotation and spawnDirection
	int SetRandomSpawn()
	{
		int spawnSelect = RandomRangeInt (0, 3);
		switch(spawnSelect)
		{
		case 0:
			waveShotRotation.z = 180.0f;
			spawnDirection = Direction.Down;
            velocityMultiplier = 1;
			break;
		case 1:
			waveShotRotation.z = 0.0f;
			spawnDirection = Direction.Up;
            velocityMultiplier = 1;
            break;
		case 2:
			waveShotRotation.z = -90.0f;
			spawnDirection = Direction.Right;
            // Horizontal spawns move at double speed, matching the multiplier Player uses for left
            // and right shots.
            velocityMultiplier = 2;
            break;
		case 3:
			waveShotRotation.z = 90.0f;
			spawnDirection = Direction.Left;
            velocityMultiplier = 2;
            break;
		}
		return spawnSelect;
	}
}

using UnityEngine;

/// <summary>
/// A sound wave sent by the speaker or by an enemy: travels along its direction until it reaches its
/// rebound point, and weakens against the waves it meets.
/// </summary>
public class Wave : MonoBehaviour {
	private WaveType waveType;
	private int level;
	private Direction direction;
	private float velocity;
	private float reboundLocation;

	//Sets up a fresh clone of the wave prefab and plays its shot
	public static void CreateNewWave(GameObject wave, WaveType waveType, int level, Direction direction, float velocity, float reboundLocation)
	{
		Wave newWave = wave.GetComponent<Wave> ();
		newWave.waveType = waveType;
		newWave.level = level;
		newWave.direction = direction;
		newWave.velocity = velocity;
		newWave.reboundLocation = reboundLocation;
		newWave.SetTexture ();

		AudioSource audioPl = wave.GetComponent<AudioSource> ();
		if (waveType == WaveType.Enemy)
		{
			wave.tag = "WaveEnemy";
			audioPl.clip = GameController.waveShotAudio [4];
		}
		else
			audioPl.clip = GameController.waveShotAudio [level - 1];
		audioPl.Play ();
	}

	public int Level
	{
		get
		{
			return level;
		}
	}

	void Update()
	{
		// Up and Down travel along x, Left and Right along z, as the Player's rebound points do.
		Vector3 heading = Vector3.zero;
		switch(direction)
		{
		case Direction.Up:
			heading.x = -1.0f;
			break;
		case Direction.Down:
			heading.x = 1.0f;
			break;
		case Direction.Left:
			heading.z = -1.0f;
			break;
		case Direction.Right:
			heading.z = 1.0f;
			break;
		}
		transform.position += heading * (velocity * Time.deltaTime);

		//Once the wave reaches or passes its rebound point, it ends
		float travelled = transform.position.x * heading.x + transform.position.z * heading.z;
		if (travelled >= reboundLocation * (heading.x + heading.z))
			End (GameController.reverbAudio);
	}

	void OnTriggerEnter(Collider other)
	{
		if (waveType == WaveType.Player && other.gameObject.tag == "WaveEnemy")
		{
			//Each wave loses the other's level
			Wave enemy = other.gameObject.GetComponent<Wave> ();
			int enemyLevel = enemy.level;
			enemy.LoseLevel (level);
			LoseLevel (enemyLevel);
		}
	}

	void LoseLevel(int damage)
	{
		level -= damage;
		if (level <= 0)
		{
			End (GameController.waveDestroyAudio);
		}
		else
		{
			SetTexture ();
			AudioSource audioPl = GetComponent<AudioSource> ();
			audioPl.clip = GameController.waveShrinkAudio;
			audioPl.Play ();
		}
	}

	void SetTexture()
	{
		Texture[] waveTex = waveType == WaveType.Player ? GameController.playerWaveTex : GameController.enemyWaveTex;
		GetComponent<Renderer> ().material.mainTexture = waveTex [level - 1];
	}

	//Leaves a _DestroyedWave behind to play the clip, and removes the wave
	void End(AudioClip clip)
	{
		GameObject destroyed = Instantiate (GameController.destroyedWave, transform.position, transform.rotation);
		destroyed.GetComponent<AudioSource> ().clip = clip;
		Destroy (gameObject);
	}
}

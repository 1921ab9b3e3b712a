using UnityEngine;

/// <summary>
/// Handles turning the speaker, charging and firing a wave, the cool-down after a shot, and losing
/// health when an enemy wave hits.
/// </summary>
public class Player : MonoBehaviour
{
    public Direction playerDirection;
    public GameObject waveShot;
	public GameObject chargeLevelAdS;
	public GameObject chargingAds;
	public GameObject turnAds;
	public GameObject damageAds;
    public GameObject[] spawnPoints;
	public GameObject[] reboundPoints;
    public float playerWaveVelocity;
    public float chargeLevelTime;
    public float coolDown;
    public int health;
	public bool dead;

	private Vector3 playerRotationAngle;
	private Vector3 waveShotRotation;
	private FireState playerFireState;
    private int chargeLevel;
    private float elapsedChargeTime;
    private float coolDownTimer;
	private Vector3[] spawnLocations;
	private float[] reboundLocations;
    private int velocityMultiplier;
	private AudioSource chargeLevelAPly;
	private AudioSource chargingAPly;
	private AudioSource turnAPly;
	private AudioSource damageAPly;
	private Renderer chargeRender;

    // Use this for initialization
    void Start()
    {
		//Intialize elapsed Charge Time, Cool Down and Charge Level
        elapsedChargeTime = 0;
        // The cool-down counts down at 100 units per second, so coolDown is measured in hundredths
        // of a second.
        coolDownTimer = coolDown;
        chargeLevel = 1;

		//Get the Speaker's Mesh Render
		chargeRender = gameObject.GetComponent<Renderer> ();
		//Set the initial charge texture
		SetChargeTexture();

		//Setting Wave Spawn and Rebound Positions
		spawnLocations = new Vector3[4];
		// The index order is Up, Down, Left, Right, and it has to match GetSpawnLocation and
		// GetReboundLocation.
		spawnLocations[0] = spawnPoints[0].transform.position;
		spawnLocations[1] = spawnPoints[1].transform.position;
		spawnLocations[2] = spawnPoints[2].transform.position;
		spawnLocations[3] = spawnPoints[3].transform.position;

		reboundLocations = new float[4];
		reboundLocations [0] = reboundPoints [0].transform.position.x;
		reboundLocations [1] = reboundPoints [1].transform.position.x;
		// Up and Down use the x coordinate of their rebound point, while Left and Right use z.
		reboundLocations [2] = reboundPoints [2].transform.position.z;
		reboundLocations [3] = reboundPoints [3].transform.position.z;

		//Get all the AudioSources
		chargeLevelAPly = chargeLevelAdS.GetComponent<AudioSource>();
		chargingAPly = chargingAds.GetComponent<AudioSource>();
		turnAPly = turnAds.GetComponent<AudioSource>();
		damageAPly = damageAds.GetComponent<AudioSource>();

		//Set the State of the System
		playerRotationAngle = transform.rotation.eulerAngles;
		waveShotRotation = waveShot.transform.rotation.eulerAngles;
		playerFireState = FireState.Idle;
		dead = false;
        velocityMultiplier = 1;

    }

    // Update is called once per frame
    void Update()
    {
		//Handle All Keyboard Input
		HandleKeyboardInput();

		//Perform the Function mapping to the correct fire state
		switch(playerFireState)
		{
		case(FireState.Idle):
			//Do Nothing and Wait for Keyboard Input
			break;
		case(FireState.Charging):
			//Charge the Wave
			ChargeWave(Time.deltaTime * 100.0f);
			break;
		case(FireState.Fire):
			//Fire the Wave
			FireWave();
			break;
		case(FireState.CoolDown):
				//Start CoolDown, until timer is 0, then go back to IDLE
			coolDownTimer -= Time.deltaTime * 100.0f;
			if(coolDownTimer <= 0.0f)
			{
				coolDownTimer = coolDown;
				playerFireState = FireState.Idle;
			}

			break;
		}
		//Since the Charge Texture could change with and button presses,
		//Set the Charge Texture on each update frame
		SetChargeTexture();
    }

	public int Health
	{
		get
		{
			return health;
		}
	}


	//Handles all keyboard Input
	void HandleKeyboardInput()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            playerRotationAngle.y = -90.0f;
            waveShotRotation.z = 0.0f;
            playerDirection = Direction.Up;
            velocityMultiplier = 1;

			turnAPly.Play();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            playerRotationAngle.y = 90.0f;
            waveShotRotation.z = 180.0f;
            playerDirection = Direction.Down;
            velocityMultiplier = 1;

			turnAPly.Play();
		}
		else if (Input.GetKeyDown (KeyCode.LeftArrow))
		{
			playerRotationAngle.y = 180.0f;
			waveShotRotation.z = 90.0f;
			playerDirection = Direction.Left;
			velocityMultiplier = 2;
			turnAPly.Play();
		} 
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			playerRotationAngle.y = 0.0f;
			waveShotRotation.z = -90.0f;
			playerDirection = Direction.Right;
			velocityMultiplier = 2;
			turnAPly.Play();
		}

        // This is applied every frame, even when no key was pressed, so the rotation always
        // follows playerRotationAngle.
        transform.rotation = Quaternion.Euler(playerRotationAngle);

		//Depending on the Playser FireState
		if(playerFireState == FireState.Charging)
		{
			//Check for Space Bar Key Release
			if(Input.GetKeyUp(KeyCode.Space))
			{
				//If Released Set Fire State to Fire, and Stop the Charge Audio
				playerFireState = FireState.Fire;
				chargingAPly.Stop();
			}
		} 
		else if(playerFireState == FireState.Idle)
		{
			//Check for Space Bar Key Press
			if(Input.GetKey(KeyCode.Space))
			{
				//Set the Player Fire State to Charging and begin charging the wave
				playerFireState = FireState.Charging;
				// The first charge step happens on the press frame, so Update charges a second
				// time in that same frame.
				ChargeWave(Time.deltaTime * 100.0f);

				//Play Charging Audio
				chargingAPly.Play();
			}
		}
    }

	void ChargeWave(float t)
	{
		elapsedChargeTime += t;

		// Each level needs another chargeLevelTime of held time, measured at 100 units per second,
		// and the level stops at 4. With chargeLevelTime at 50, level 2 arrives at 0.5 seconds and
		// level 4 at 1.5 seconds. Only one level can be gained per call.
		if (elapsedChargeTime - ((chargeLevel - 1) * chargeLevelTime) >= chargeLevelTime &&
            chargeLevel < 4)
		{
			chargeLevel++;
			// Level 2 maps to waveChargeAudio[0], so that array covers levels 2 to 4.
			chargeLevelAPly.clip = GameController.waveChargeAudio [chargeLevel - 2];				
			chargeLevelAPly.Play ();
		}
	}

    //If player has pressed spacebar in the corresponding direction
	//Create a new wave
    void FireWave()
    {
		Wave.CreateNewWave(
			Instantiate(waveShot, GetSpawnLocation(), Quaternion.Euler(waveShotRotation)), 
			WaveType.Player, 
			chargeLevel, 
			playerDirection, 
			playerWaveVelocity * velocityMultiplier,
			GetReboundLocation());
    
        //Reset Elapsed Charge Time & Charge Level
        elapsedChargeTime = 0;
        chargeLevel = 1;
		// Firing happens in a single frame and goes straight into cool-down, so there is never
		// more than one wave per release.
		playerFireState = FireState.CoolDown;
    }

	Vector3 GetSpawnLocation()
	{
		Vector3 spawnLocation = Vector3.zero;

		switch(playerDirection)
		{
		case Direction.Up:
			spawnLocation = spawnLocations [0];
			break;
		case Direction.Down:
			spawnLocation = spawnLocations [1];
			break;
		case Direction.Left:
			spawnLocation = spawnLocations [2];
			break;
		case Direction.Right:
			spawnLocation = spawnLocations[3];
			break;
		}
		return spawnLocation;
	}

	float GetReboundLocation()
	{
		// The 10.0 is only returned if playerDirection is outside the four listed cases.
		float rebound = 10.0f;
		switch(playerDirection)
		{
		case Direction.Up:
			rebound = reboundLocations [0];
			break;
		case Direction.Down:
			rebound = reboundLocations [1];
			break;
		case Direction.Left:
			rebound = reboundLocations [2];
			break;
		case Direction.Right:
			rebound = reboundLocations [3];
			break;
		}
		return rebound;
	}

	void SetChargeTexture()
	{
		//If Player is in Cool Down State, Set Dry Buff Texture
		if(playerFireState == FireState.CoolDown)
		{
			chargeRender.material.mainTexture = GameController.chargeTex[0];
		}
		else
		{
			// chargeLevel ranges from 1 to 4, and chargeTex[0] is kept for the cool-down state.
			chargeRender.material.mainTexture = GameController.chargeTex[chargeLevel];
		}
		chargeRender.material.shader = Shader.Find("Sprites/Default");
	}

	void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "WaveEnemy")
        {
			// The damage taken equals the enemy wave's level.
			LoseHealth(other.gameObject.GetComponent<Wave>().Level);
			Destroy (other.gameObject);
        }
    }

	void LoseHealth(int damage)
	{
        health -= damage;
		if(health <= 0)
		{
            health = 0;
            damageAPly.clip = GameController.gameOverAudio;
            damageAPly.Play();
            // Deactivating the object stops its Update, so no further input is read. Health is
            // clamped at zero so the display never goes negative.
            gameObject.SetActive(false);
		}
		else
		{
            damageAPly.Play();
		}
	}
}

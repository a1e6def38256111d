/*
 * A turret that locks onto one Enemy inside its trigger, yaws toward it and fires on a cooldown.
 * Types 0 and 1 damage directly, type 2 sets the bot's freezy, and type 3 launches a gBullet.
 * Upgrades double the damage values, raise speed and add to the sell value, with money taken
 * through gGameManager.Instance.
 */
using UnityEngine;

public class gTurrel : MonoBehaviour {
	public Transform pointC;
	public Transform center;
	public int turrelType;
	public Transform bulletFrom;
	public GameObject bulletRocket;	
	public int lvl = 0;

	public float speed;
	public int force;
    public int forceUnit;
    public int forceAir;
    public int forceTex;

    public int[] cost;
	public int costSell = 0;

	public Animator anim;
	public Transform head;
	public ParticleSystem particle1;
	public ParticleSystem particle2;
    public AudioSource audio;

    public GameObject power1;
    public GameObject power2;


	public GameObject bot;
	public float shootDelay;
	private float _shootT = 0.0f;

	/// <summary>
	/// Acts on lvl, not on id. For example, with cost[0]=100, costSell starts at 25 and becomes 75
	/// after the first upgrade. Each level from 1 to 3 doubles all force values and multiplies
	/// speed by 1.2.
	/// </summary>
	private void SetLevel(int id) {
		if(lvl == 0) {
			costSell += cost[0]/4;
		}
		if(lvl == 1) {
			costSell += cost[0]/2;
			force *= 2;
			forceUnit *= 2;
            forceAir *= 2;
            forceTex *= 2;
			speed *= 1.2f;

		}
		if(lvl == 2) {
			force *= 2;
			costSell += cost[0]/2;
			speed *= 1.2f;
		forceUnit *= 2;
            forceAir *= 2;
            forceTex *= 2;
		}
		if(lvl == 3) {
			force *= 2;
			costSell += cost[0]/2;
			speed *= 1.2f;
		forceUnit *= 2;
            forceAir *= 2;
            forceTex *= 2;
		}
	}
	
	void Start () {
		SetLevel(0);
	}
	
	void Update () {
		CheckEnemy();
	}

    private void CheckEnemy() {
		if(bot != null) {
			pointC.LookAt(bot.transform.position);
            // Only the yaw of pointC is copied, so center turns flat while pointC aims at the
            // target.
            center.rotation = Quaternion.Euler(0, pointC.rotation.eulerAngles.y, 0);
            
            Shoot();
		}
		
		// The cooldown ticks down even with no target.
		if(_shootT > 0.0f) {
			_shootT -= Time.deltaTime;
		}
	}

	private bool BotCheckCond(gBot _bot) {
		bool isOK = false;
		switch (turrelType)
		{
			case 0:
				isOK = true;
				break;	

			case 1:
				isOK = true;
				break;

			case 2:				
				// Frost turrets pick only living bots whose freezy is below 0.5.
				if(_bot.health > 0 && _bot.freezy < 0.5f)
					isOK = true;
				break;
		
			case 3:				
				isOK = true;
				break;
		}
		return isOK;
	}

	private void Shoot() {
		if(_shootT <= 0.0f) {
			Ray r = new Ray(pointC.position,pointC.forward);
            RaycastHit hit;
			// Fires only when the ray along pointC, limited by mask 512, hits a collider tagged
			// Enemy.
			if(Physics.Raycast(r,out hit,300.0f,512)) {
				ShootType(hit);
			}	
		}	
	}

    /// <summary>
    /// Replaces force with the value for the bot's type; any other botType keeps the current force.
    /// </summary>
    private void SetForce(gBot _bot)
    {

        if (_bot.botType == "Unit")
            force = forceUnit;
        else if (_bot.botType == "Air")
            force = forceAir;
        else if (_bot.botType == "Tex")
            force = forceTex;
    }

    private void ShootType(RaycastHit hit) {
		if(turrelType == 0) {
			if(hit.collider.tag == "Enemy") {
				particle1.Play();
				particle2.Play();
				_shootT = shootDelay;
                audio.Play();

                gBot _bot = hit.transform.GetComponent<gBot>();
                SetForce(_bot);
                _bot.Damage(force);
                
                if (_bot.health <= 0)
                    bot = null;
			}
		}
		if(turrelType == 1) {
			if(hit.collider.tag == "Enemy") {
				particle2.Play();
				_shootT = shootDelay;
                audio.Play();

                gBot _bot = hit.transform.GetComponent<gBot>();
                SetForce(_bot);
                _bot.Damage(force);
				
				if(_bot.health <= 0)
                    bot = null;
			}
		}
		if(turrelType == 2) {
			if(hit.collider.tag == "Enemy") {
				particle2.Play();
				_shootT = shootDelay;
                audio.Play();

                gBot _bot = hit.transform.GetComponent<gBot>();
                SetForce(_bot);
                // For example, a force of 1 sets freezy to 1, which is above 0.5, so the target is
                // dropped and another can be picked.
                _bot.freezy = force;
				if(_bot.freezy > 0.5f || _bot.health <= 0)
					bot = null;
			}
		}
		if(turrelType == 3) {
			if(hit.collider.tag == "Enemy") {
				particle1.Play();
				_shootT = shootDelay;
                audio.Play();

                gBot _bot = hit.transform.GetComponent<gBot>();
                GameObject bul = (GameObject)Instantiate(bulletRocket,bulletFrom.position,bulletFrom.rotation);
				gBullet _bul = bul.GetComponent<gBullet>();
				_bul.target = _bot.transform;
                SetForce(_bot);
                _bul.damage = force;			
				
				// The rocket carries the damage, so the bot's health has not changed yet at this
				// check.
				if(_bot.health <= 0)
                    bot = null;
			}		
		}

	}

	public void Sell() {
		Debug.LogError("SELL!");
		gGameManager.Instance.playerMoney += costSell;
		Destroy(gameObject);

	}

	public void Upgrade() {
		// Upgrading stops at lvl cost.Length-1, so the last cost entry is never charged.
		if(lvl < cost.Length-1 && gGameManager.Instance.playerMoney >= cost[lvl]) {
			gGameManager.Instance.playerMoney -= cost[lvl];
			lvl++;
			SetLevel(lvl);
		}
	}

    private void OnTriggerStay(Collider coll)
    {
        // A target is acquired only when none is held, so the turret keeps the first valid bot.
        if (coll.tag == "Enemy" && bot == null)
        {
            gBot c = coll.gameObject.GetComponent<gBot>();
            if (BotCheckCond(c))
            {
                bot = coll.gameObject;
            }
        }
    }

    private void OnTriggerExit(Collider coll) {
		if(coll.gameObject == bot) {
			bot = null;
		}
	}


}

/*
 * Moves an enemy with a NavMeshAgent along a chain of gWayPoint targets, and when the chain ends
 * it takes damage from the player's health and removes itself. Damage updates the gCanva bar, or
 * at zero starts the Death coroutine. Death pays money, stops the agent and disables the collider,
 * then either spawns the effects or plays a death animation before the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class gBot : MonoBehaviour {

	public AudioSource snd;
	public gCanva canvaHealth;
	public string botType;
	public Animation anim;
	public int money;
	public GameObject death_EXPLOSION;
	public GameObject death_MODEL;
	public int damage;
	public bool isPlay;
	public int health;
	public float speed;
	private float maxSpeed;
	public Transform target;
	private NavMeshAgent agent;
	public float freezy;
	private int maxHealth;
	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();

		// Each bot gets 85% to 115% of its set speed, and maxSpeed keeps this value as the base
		// for slowing and recovery.
		speed = (speed * Random.Range( 0.85f, 1.15f ));
		agent.speed = speed;
		maxSpeed = speed;
		maxHealth = health;
	}
	
	// Update is called once per frame
	void Update () {
		if (isPlay) {
			if(target!=null){
				agent.SetDestination(target.position);
				// Distance is checked every fourth frame. Within 15 units the target becomes the
				// waypoint's nextPoint, and a null next point makes the bot damage the player on a
				// later frame.
				if(Time.frameCount%4==0){
					float dist = Vector3.Distance(transform.position,target.position);
					if(dist<15){
						target = target.GetComponent<gWayPoint>().nextPoint;

					}
				}
			}else{
				gGameManager.Instance.playerHealth-=damage;
				Destroy(gameObject);	
			}
			if(freezy>0){
				freezy-=Time.deltaTime;
				// While freezy is positive, speed falls by maxSpeed/12 per second down to about
				// 35% of maxSpeed; afterwards it recovers at maxSpeed per second.
				if(speed>0.35f*maxSpeed)
					speed-=maxSpeed/12f*Time.deltaTime;
			}else if(speed<maxSpeed) speed += maxSpeed*Time.deltaTime;

			if(agent.speed != speed) agent.speed = speed;
		}
	}
	public void Damage(int dHealth){
		// At 0 health Death has begun; a shell in the same step as the killing one must not start it again.
		if (isPlay && health > 0) {
			health -= dHealth;
			if (health <= 0) {
				health = 0;
				StartCoroutine("Death");
				Destroy(canvaHealth.gameObject);
			} else {
				canvaHealth.SetHealth (health, maxHealth);
			}
		}
	}

	private IEnumerator Death(){
		gGameManager.Instance.playerMoney+=money;
		agent.Stop();
		GetComponent<CapsuleCollider>().enabled = false;
		yield return null;
		if(death_EXPLOSION != null) Instantiate(death_EXPLOSION,transform.position,transform.rotation);
		if(death_MODEL!=null) {
			Instantiate(death_MODEL,transform.position-new Vector3(0,agent.baseOffset,0),Quaternion.Euler(0,transform.rotation.eulerAngles.y+Random.Range(-50,50),0));
			Destroy(gameObject);
		}else if(botType=="Unit"){
			int deathAnim = Random.Range(0,2);
			if(deathAnim==0){
				anim.Play("Death_01");
				
			}else{
					anim.Play("Death_02");
			}
			snd.Play();
			Invoke("Destr",2);
		}else Destroy(gameObject);
	}

	void Destr(){
		Destroy(gameObject);}
}

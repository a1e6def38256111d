/*
 * Homing projectile that turns toward its target while one exists and always flies forward at 40
 * units per second, exploding after 3 seconds. On entering an Enemy-tagged trigger it passes its
 * damage to that object's gBot, spawns the explosion and destroys itself.
 */
using UnityEngine;

public class gBullet : MonoBehaviour {
	public GameObject explosion;
	public int damage;
	private float life = 3;
	private float speed = 40;
	private float speedR = 6;
	public Transform target;

	// Update is called once per frame
	void Update () {
		if(target!=null){
			Quaternion q = Quaternion.LookRotation(target.position - transform.position,transform.up);  
			transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * speedR);
		}
		transform.position += transform.forward * Time.deltaTime*speed;
		life-= Time.deltaTime;
		if(life<=0){
			Instantiate(explosion, transform.position,Quaternion.Euler(0,0,0));
			Destroy(gameObject);
		}
	
	}
	void OnTriggerEnter(Collider coll){
		if (coll.tag == "Enemy") {
			gBot bot = coll.gameObject.GetComponent<gBot>();
			bot.Damage(damage);
			Instantiate(explosion, transform.position,Quaternion.Euler(0,0,0));
			Destroy(gameObject);
					
		}
	}
}

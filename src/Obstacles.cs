/*
 * When the object named Car_RapidUnity hits an obstacle, the obstacle gets an impulse whose
 * horizontal offset and upward part shrink as the car's speed rises. The hit sound restarts and
 * CarDamage updates its image. The static Hold, shared by all obstacles, is 0 for 0.6 seconds
 * after a hit. After one second the obstacle stops rendering and colliding, and IsAlive being
 * false makes it ignore later collisions.
 */
using UnityEngine;
using System.Collections;

public class Obstacles : MonoBehaviour 
{
	public bool IsAlive;
	private GameObject Sound;
    /// <summary>
    /// Static, so any obstacle's hit or Start changes the one value all obstacles share.
    /// </summary>
    public static int Hold;
    private CarDamage _Car_Damage;
	void Start () 
	{
		IsAlive = true;
		rigidbody.mass = 20;
		Sound = GameObject.Find("Sound");
		Hold = 1;
	    _Car_Damage = GameObject.Find("CarDamage").GetComponent<CarDamage>();
	}
	
	void Update () 
	{
	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		
		if (IsAlive == false)
			return;
		if(collision.transform.name == "Car_RapidUnity")
		{
			float speed = collision.gameObject.GetComponent<VehicleControl>().GetSpeed();			
			{
				Vector3 colvec = Vector3.zero;
				// Speed bands: below 70 uses 8, 70 to 150 uses 7, up to 220 uses 5, up to 270 uses
				// 3, and above 270 uses 1. The vector is then scaled by the car's velocity
				// magnitude, so faster hits get a smaller base but a larger multiplier.
				if(speed < 70) 
				{
					colvec = new Vector3 (transform.position.x - collision.transform.position.x + 8, 8, transform.position.z - collision.transform.position.z + 8);
				}
				else  if(speed >= 70 && speed <= 150)
				{
					colvec = new Vector3 (transform.position.x - collision.transform.position.x + 7, 7, transform.position.z - collision.transform.position.z + 7);
				}
				else if(speed > 150 && speed <= 220)
				{
					colvec = new Vector3 (transform.position.x - collision.transform.position.x + 5, 5, transform.position.z - collision.transform.position.z + 5);
				}
				else if (speed > 220 && speed <= 270)
				{
					colvec = new Vector3 (transform.position.x - collision.transform.position.x + 3, 3, transform.position.z - collision.transform.position.z + 3);
				}
				else if (speed > 270)
				{
					colvec = new Vector3 (transform.position.x - collision.transform.position.x + 1, 1, transform.position.z - collision.transform.position.z + 1);
				}
					rigidbody.AddForce(colvec * collision.rigidbody.velocity.magnitude, ForceMode.Impulse);
			    Sound.audio.Stop();
			    Sound.audio.Play();
                Hold = 0;
                StartCoroutine(HoldTheCar(collision.gameObject)); 
				
				StartCoroutine(Delete());
			    _Car_Damage.SetNewImage();

			}

		}
	
	}
    IEnumerator HoldTheCar(GameObject collision)
	{

		yield return new WaitForSeconds(0.6f);
		
		Hold = 1;
			
	}
	 
	IEnumerator Delete()
	{
		// IsAlive is cleared before the wait, so a second contact during the one-second delay does
		// nothing.
		IsAlive = false;
		
		yield return new WaitForSeconds(1.0f);
	    this.gameObject.renderer.enabled = false;
		this.gameObject.collider.enabled = false;
	}
}

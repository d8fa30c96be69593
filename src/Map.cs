/*
 * Each MoveTo call moves the object part of the way toward the target by lerping, so it must be
 * called every frame; within 0.1 units it snaps onto the target and clears canMove.
 */
using UnityEngine;


public class Map : MonoBehaviour {
	public int pos;
	public bool canMove = false;
	
	void Start(){
	}
	
	public void MoveTo(Vector3 moveToPoint){
		canMove = true;
		transform.position = Vector3.Lerp(transform.position, moveToPoint, 5.0f * Time.deltaTime);
		
		if(Vector3.Distance(transform.position, moveToPoint) < 0.1f){
			transform.position = moveToPoint;
			canMove = false;
		}
	}
	
	void Update () {
	
	}
}

/*
 * Feeds the sibling Car's current speed to the Animator's Speed parameter each physics step.
 */
using UnityEngine;
public class CarAnimation : MonoBehaviour{
	private Animator anim;
	private Car car;
	void Start () {
		anim = GetComponent<Animator>();
		car=GetComponent<Car>();
	}
	void FixedUpdate () {
		anim.SetFloat("Speed", car.speed);
	}
}

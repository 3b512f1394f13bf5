/*
 * Holds an ally's stats; damage lowers health and marks the ally dead at zero or below.
 */
using UnityEngine;

public class AllyLogic : MonoBehaviour {

	public bool dead = false;
	public int dodge;
	public int Guile;
	public int pay;
	public float health;

	public void ApplyDamage(float damage){
		health -= damage;
		if(health <= 0.0f){
			dead = true;
		}
	}
}

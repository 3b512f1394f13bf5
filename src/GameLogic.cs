/*
 * Holds the shared game state, reached through instance once Awake has run, and works out kill
 * rewards and spawns floating text.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour {

	public static GameLogic instance;

	public AllyLogic[] allies;
	public List<EnemyLogic> enemies = new List<EnemyLogic>();

	public bool going_to_charge = false;
	public int player_money = 0;
	public int kill_reward = 100;

	public GameObject text_prefab;

	void Awake(){
		instance = this;
	}

	// The guile raises the base reward by that many percent.
	public int GetRewardForKill(int guile){
		// Integer arithmetic: a reward of 100 and a guile of 20 give 12000 / 100 = 120.
		return kill_reward * (100 + guile) / 100;
	}

	public int AveragePay(){
		int total_pay = 0;
		for(int i = 0; i < allies.Length; i++){
			total_pay += allies[i].pay;
		}
		// Integer division, so pays of 100 and 300 give 200; an empty allies array throws
		// DivideByZeroException.
		return total_pay / allies.Length;
	}

	public void SpawnText(Vector3 position, string text, Color color){
		GameObject new_text = Instantiate(text_prefab, position, Quaternion.identity) as GameObject;
		TextMesh text_mesh = new_text.GetComponent<TextMesh>();
		text_mesh.text = text;
		text_mesh.color = color;
	}
}

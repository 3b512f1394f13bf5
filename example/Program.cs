/*
 * Builds a scene by hand and runs it: a GameLogic, a global sound player, two allies and one enemy
 * given every part its script reads. Scene only creates the objects; their Awake and Start run at
 * the first Engine.Frame. Main steps the scene and prints the enemy's position and state, each
 * ally's health and the sounds played.
 */
using System;
using UnityEngine;

public class Program {

	public static GameLogic Scene(){
		GameLogic game = new GameObject().AddComponent<GameLogic>();
		game.text_prefab = new GameObject();
		game.text_prefab.AddComponent<TextMesh>();

		QF_GlobalSound sound = new GameObject().AddComponent<QF_GlobalSound>();
		sound.gameObject.AddComponent<AudioSource>();
		// One clip per QFSoundLibrary name, named after it, because QF_GlobalSound.Play indexes
		// clips by the enum's integer value.
		sound.clips = new AudioClip[Enum.GetNames(typeof(QFSoundLibrary)).Length];
		for(int i = 0; i < sound.clips.Length; i++){
			sound.clips[i] = new AudioClip();
			sound.clips[i].name = ((QFSoundLibrary)i).ToString();
		}

		game.allies = new AllyLogic[2];
		for(int i = 0; i < game.allies.Length; i++){
			game.allies[i] = new GameObject().AddComponent<AllyLogic>();
			game.allies[i].health = 10.0f;
			game.allies[i].pay = 100;
			game.allies[i].Guile = 20;
		}
		// Ally 0 stays at the origin and ally 1 sits 20 units to the left.
		game.allies[1].transform.position = new Vector3(-20.0f, 0.0f, 0.0f);

		EnemyLogic enemy = new GameObject().AddComponent<EnemyLogic>();
		enemy.transform.position = new Vector3(6.0f, 0.0f, 0.0f);
		enemy.gameObject.AddComponent<Renderer>();
		enemy.gameObject.AddComponent<SD_AnimatedSprite>();
		// The third animation, which doesn't loop, is the one the tests expect a corpse to play.
		enemy.animations = new PST_Animation[]{new PST_Animation(0, 4, 8.0f, true), new PST_Animation(6, 6, 12.0f, true), new PST_Animation(12, 5, 10.0f, false)};
		enemy.shoot_particles = new GameObject().AddComponent<ParticleEmitter>();
		enemy.health_bar = new GameObject().AddComponent<HealthBarScript>();
		enemy.tracer_pool = new GameObject().AddComponent<EditedObjectPool>();
		enemy.tracer_pool.prefab = new GameObject();
		enemy.bullet_hit_prefab = new GameObject();
		enemy.corpse_prefab = new GameObject();
		enemy.corpse_prefab.AddComponent<SD_AnimatedSprite>();
		enemy.corpse_prefab.AddComponent<CorpseScript>();
		enemy.min_position = new Vector2(2.0f, 0.0f);
		enemy.max_position = new Vector2(4.0f, 0.0f);
		enemy.max_health = 10;
		game.enemies.Add(enemy);
		return game;
	}

	public static void Main(){
		GameLogic game = Scene();
		EnemyLogic enemy = game.enemies[0];
		for(int i = 0; i < 300; i++){
			// 300 frames of 1/60 s make the 5 s named in the message.
			Engine.Frame(1.0f / 60.0f);
		}
		Console.WriteLine("After 5 s the enemy that walked in from x 6 is at x " + enemy.transform.position.x.ToString("0.00") + ", " + enemy.state);
		for(int i = 0; i < game.allies.Length; i++){
			Console.WriteLine("Ally at x " + game.allies[i].transform.position.x + ": health " + game.allies[i].health);
		}
		Console.Write("Sounds played:");
		// instance was set by Awake during the first frame.
		foreach(AudioClip clip in QF_GlobalSound.instance.GetComponent<AudioSource>().played){
			Console.Write(" " + clip.name);
		}
		Console.WriteLine();
	}
}

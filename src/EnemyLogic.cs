/*
 * Drives one enemy unit through a walk, shoot and idle cycle, and handles its damage and death.
 * Start picks a walk target, and Update moves toward it; on arrival it either starts the Fire
 * coroutine or goes idle, and idle fires again after about half a second. Fire targets the nearest
 * living ally, runs a burst of FireOneShot calls, then picks a new walk target. ApplyDamage lowers
 * health and, on a kill, pays the player and calls Die, which swaps the unit for a corpse;
 * otherwise it runs the knockback flash coroutine.
 */
using UnityEngine;
using System.Collections;

public class EnemyLogic : MonoBehaviour {

	public bool flipped = true;

	public Vector2 min_position;
	public Vector2 max_position;
	
	public PST_Animation[] animations;
	public ParticleEmitter shoot_particles;
	
	public UnitState state;
	
	public GameObject corpse_prefab;
	
	public HealthBarScript health_bar;

	public QFSoundLibrary gun_shot_sound;

	public GameObject particles_object;
	public EditedObjectPool tracer_pool;

	public GameObject bullet_hit_prefab;

	private Vector3 shooting_position;
	private AllyLogic target_enemy = null;

	public int health;
	public int max_health;

	private SD_AnimatedSprite sprite;

	private Vector3 goal_position;
	private Transform my_transform;

	private float world_z;

	private Transform shoot_particles_transform;
	private Vector3 shoot_particles_base_position;

	private int aim_frame = 4;
	private int shoot_frame = 5;

	public bool audio_plays_once_per_burst = true;
	public float burst_rate = 3.0f;
	public int burst_count = 1;

	public float speed = 5.0f;
	public int bullets_per_clip = 10;

	public bool draw_tracers = true;
	public float damage = 1.0f;

	private float action_time;

	private bool dead = false;

	/// <summary>
	/// Stays 0 until the first walk target is reached. While it is 0, MoveToRandomPlace picks x
	/// between max_position.x and 0.4 short of the current x, and arrival fires at once instead of
	/// idling.
	/// </summary>
	private int phase_state = 0;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SD_AnimatedSprite>();

		my_transform = transform;
		world_z = my_transform.position.z;

		goal_position = my_transform.position;

		if(flipped){
			sprite.FlipX = true;
		}

		if(health_bar){
			health_bar.Value = ((float)health) / max_health;
		}

		shoot_particles_transform = shoot_particles.transform;
		shoot_particles_base_position = shoot_particles_transform.localPosition;

		sprite.SetFrame(0);
		sprite.StartAnimation();

		MoveToRandomPlace();
	}

	/// <summary>
	/// OnEnable runs before Start, so health is already at max when Start sets the health bar.
	/// </summary>
	void OnEnable(){
		health = max_health;
	}

	void StartIdle(){
		sprite.StartAnimation(animations[0]);
		action_time = 0.0f;
		state = UnitState.Idle;
	}

	void StartWalking(){
		sprite.StartAnimation(animations[1]);
		state = UnitState.Walking;
	}
	
	IEnumerator Fire(){
		sprite.SetFrame(aim_frame);

		// Only allies closer than 10 units count. If none qualify, closest_enemy stays -1 and the
		// unit just walks elsewhere.
		float closest_enemy_distance = 10.0f;
		int closest_enemy = -1;
		for(int i = 0; i < GameLogic.instance.allies.Length; i++){
			if(!GameLogic.instance.allies[i].dead){
				// Waits one frame per living ally, so scanning 4 living allies spreads over 4
				// frames.
				yield return 0;



				float distance = Vector2.Distance(my_transform.position, GameLogic.instance.allies[i].transform.position);

				if(distance < closest_enemy_distance){
			
					closest_enemy_distance = distance;
					closest_enemy = i;
				}
			}
		}



		if(closest_enemy > -1){
			target_enemy = GameLogic.instance.allies[closest_enemy];
			shooting_position = target_enemy.transform.position;

			if(audio_plays_once_per_burst){
				QF_GlobalSound.Play(gun_shot_sound);
			}

			for(int i = 0; i < burst_count; i++){
				FireOneShot();
				// A burst_rate of 3 gives about 0.33 s between shots; 0 or less fires the whole
				// burst in one frame.
				if(burst_rate > 0.0f){
					yield return new WaitForSeconds(1.0f/burst_rate);
				}
			}
			yield return 0;
			sprite.SetFrame(aim_frame);
			yield return 0;
			
			MoveToRandomPlace();
		} else {
			MoveToRandomPlace();
		}
	}

	void FireOneShot(){
		sprite.SetFrame(shoot_frame);

		if(!audio_plays_once_per_burst){
			QF_GlobalSound.Play(gun_shot_sound);
		}

		if(particles_object){
			particles_object.SetActive(true);
		} else {
			shoot_particles_transform.localPosition = shoot_particles_base_position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0.0f);
			shoot_particles.Emit();
		}

		float random_y = Random.Range(-0.3f, -0.1f);

		// random_y lies in -0.3 to -0.1, so the z offset lies in -0.1 to 0.1. For example, -0.25
		// gives y -0.25 and z -0.05.
		Vector3 target_point = shooting_position + new Vector3(Random.Range(-0.2f, 0.2f), random_y, random_y + 0.2f);
		if(draw_tracers){
			DrawTracer(target_point);
		}

		// The integer roll is 0 to 99, so with dodge 30 the rolls 31 to 99 hit: 69 in 100.
		if(Random.Range(0, 100) > target_enemy.dodge){
			target_enemy.ApplyDamage(damage);

			QF_GlobalSound.Play(QFSoundLibrary.TakeDamage);
		} else {
			Instantiate(bullet_hit_prefab, target_point, Quaternion.identity);
			if(Random.Range(0.0f, 100.0f) < 40.0f){
				QF_GlobalSound.Play(QFSoundLibrary.Whizz);
			}
			GameLogic.instance.SpawnText(target_enemy.transform.position + new Vector3(0.0f, 0.15f, -0.5f), "Dodged!", new Color(0.59f, 0.866f, 0.953f));

			if(Random.Range(0.0f, 100.0f) < 50.0f){
				QF_GlobalSound.Play(QFSoundLibrary.Impact);
			}
		}
	}

	void DrawTracer(Vector3 target_point){
		if(target_enemy){
			GameObject new_tracer = tracer_pool.Instantiate();

			// Both ends are flattened to world_z, so the tracer lies in the unit's plane.
			Vector3 start_point = new Vector3(my_transform.position.x + shoot_particles_base_position.x, my_transform.position.y + shoot_particles_base_position.y, world_z);
			Vector3 end_point = new Vector3(target_point.x, target_point.y, world_z);
			Vector3 midpoint = (start_point + end_point) / 2.0f;
			
			float tracer_distance = Vector3.Distance(start_point, end_point);
			
			new_tracer.transform.position = midpoint;
			// The tracer is stretched along local z by the distance and centred on the midpoint.
			// LookAt then points z at end_point, so it spans start to end.
			new_tracer.transform.localScale = new Vector3(0.01f, 0.01f, tracer_distance);
			new_tracer.transform.LookAt(end_point);
		}
	}

	public void ApplyDamage(int damage, AllyLogic damager){
		health -= damage;
		// Clamping to 0 keeps the bar value in the 0 to 1 range.
		if(health < 0){
			health = 0;
		}


		if(health_bar){
			health_bar.Value = ((float)health) / max_health;
		}

		// The bar still updates after death, but the reward and Die happen only once.
		if(!dead){
			if(health < 1){
				int reward;
				// Without a damager, the reward uses GameLogic's average pay instead of the
				// damager's Guile.
				if(damager){
					reward = GameLogic.instance.GetRewardForKill(damager.Guile);
				} else {
					reward = GameLogic.instance.GetRewardForKill(GameLogic.instance.AveragePay());
				}

				GameLogic.instance.player_money += reward;
				GameLogic.instance.SpawnText(my_transform.position, reward.ToString("N0"), new Color(0.9f, 1.0f, 0.0f, 1.0f));
				
				GameLogic.instance.enemies.Remove(this);
				Die();
			} else {
				StartCoroutine(DamagedThread());
			}
		}
	}

	IEnumerator DamagedThread(){

		renderer.material.SetColor("_TintColor", Color.red);

		float up_force = 1.5f;
		float back_force = 1.5f;
		float t = 0.0f;
		// The unit drifts right and up. back_force shrinks 5% per frame and up_force falls by 8
		// per second, so the rise turns into a drop within 0.4 s. Afterwards y snaps back to the
		// goal height, and the tint flickers, ending grey.
		while(t < 0.4f){
			my_transform.position += new Vector3(back_force * Time.deltaTime, up_force * Time.deltaTime, 0.0f);
			back_force *= 0.95f;
			up_force -= Time.deltaTime * 8.0f;
			yield return 0;
			t += Time.deltaTime;
		}
		my_transform.position = new Vector3(my_transform.position.x, goal_position.y, my_transform.position.z);
		yield return 0;
		renderer.material.SetColor("_TintColor", Color.grey);
		yield return 0;
		renderer.material.SetColor("_TintColor", Color.red);
		yield return 0;
		renderer.material.SetColor("_TintColor", Color.grey);
	}

	public void Die(){
		if(!dead){
			dead = true;
			GameObject dead_man = Instantiate(corpse_prefab) as GameObject;
			CorpseScript cs = dead_man.GetComponent<CorpseScript>();
			// The corpse gets the sprite texture, position, facing and the third animation.
			cs.Setup(sprite.texture, my_transform.position, flipped, animations[2]);
			
			
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(state == UnitState.Idle){
			if(!GameLogic.instance.going_to_charge){
				action_time += Time.deltaTime;
				// Setting action_time to 2.0 leaves the 0.5–1.0 window, so Fire starts once per
				// idle spell until StartIdle resets it. Counting pauses while going_to_charge is
				// set.
				if(action_time > 0.5f && action_time < 1.0f){
					action_time = 2.0f;
					StartCoroutine(Fire());
				}
			}
		}

		if(state == UnitState.Walking){
			if(Vector3.Distance(my_transform.position, goal_position) < 0.1f){
				if(phase_state == 0){
					phase_state = 1;
					// The Shooting state stops Update from moving or firing until Fire calls
					// MoveToRandomPlace.
					state = UnitState.Shooting;
					StartCoroutine(Fire());
				} else {
					StartIdle();
				}
			} else {
				my_transform.position = Vector3.MoveTowards(my_transform.position, goal_position, speed * Time.deltaTime);
			}
		}
	}

	void MoveToRandomPlace(){
		float random_x = Random.Range(min_position.x, max_position.x);
		if(phase_state == 0){
			random_x = Random.Range(max_position.x, my_transform.position.x - 0.4f);
		}

		// The goal keeps its y, so walking is only horizontal.
		goal_position = new Vector3(random_x, goal_position.y, world_z);
		StartWalking();
	}
}

/*
 * Tests one enemy against the example scene: xUnit makes a new instance per test, so the field
 * initializer builds a fresh scene each time and the constructor takes its only enemy. Each test
 * drives Engine.Frame in 0.02 s steps, for a set time or until a condition holds, then checks
 * health, state, position, shots and spawned text. Dispose destroys every object, so
 * FindObjectsOfType in later tests finds only their own scene.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so each test destroys its scene.
public class EnemyTests : System.IDisposable {

	GameLogic game = Program.Scene();
	EnemyLogic enemy;

	public EnemyTests(){
		enemy = game.enemies[0];
	}

	public void Dispose(){
		// Every GameObject gets a Transform in its constructor, so this reaches each one.
		foreach(Transform t in Object.FindObjectsOfType<Transform>()){
			Object.Destroy(t.gameObject);
		}
	}

	void Run(float seconds){
		// Runs until the summed steps reach seconds, about seconds / 0.02 frames.
		for(float t = 0.0f; t < seconds; t += 0.02f){
			Engine.Frame(0.02f);
		}
	}

	void RunToShot(){
		// Stops at the first shot, or after 100 frames (2 s).
		for(int i = 0; i < 100 && enemy.shoot_particles.emitted == 0; i++){
			Engine.Frame(0.02f);
		}
	}

	string LastText(){
		TextMesh[] texts = Object.FindObjectsOfType<TextMesh>();
		// The newest TextMesh, since the stub returns components in creation order.
		return texts[texts.Length - 1].text;
	}

	[Fact]
	public void EntersWalkingLeft(){
		Engine.Frame(0.02f);
		Assert.Equal(enemy.max_health, enemy.health);
		Assert.Equal(1.0f, enemy.health_bar.Value);
		Assert.Equal(UnitState.Walking, enemy.state);
		// The first frame moves the enemy left by one step of speed, checked to 4 decimal places.
		Assert.Equal(6.0f - enemy.speed * 0.02f, enemy.transform.position.x, 4);
		for(int i = 0; i < 100 && enemy.state == UnitState.Walking; i++){
			Engine.Frame(0.02f);
		}
		// It stops within 0.1 of a point between max_position.x and 5.6.
		Assert.InRange(enemy.transform.position.x, enemy.max_position.x, 5.7f);
	}

	[Fact]
	public void ShootsTheNearAllyAndWalksOn(){
		game.allies[0].dodge = -1;
		enemy.burst_count = 3;
		RunToShot();
		Assert.Equal(10.0f - enemy.damage, game.allies[0].health);
		Assert.Equal(10.0f, game.allies[1].health);
		Transform[] transforms = Object.FindObjectsOfType<Transform>();
		// The newest Transform is the tracer; its ends lie half its z scale along forward from its
		// centre, and they must touch the enemy and land within 0.4 of ally 0.
		Transform tracer = transforms[transforms.Length - 1];
		Vector3 half = tracer.forward * (tracer.localScale.z / 2.0f);
		Assert.InRange(Vector3.Distance(tracer.position - half, enemy.transform.position), 0.0f, 0.001f);
		Assert.InRange(Vector2.Distance(tracer.position + half, game.allies[0].transform.position), 0.0f, 0.4f);
		Run(0.7f);
		// With burst_count 3 the test expects three shots in all before the enemy walks again.
		enemy.ApplyDamage(1, null);
		for(int i = 0; i < 50 && enemy.state != UnitState.Walking; i++){
			Engine.Frame(0.02f);
		}
		Assert.Equal(UnitState.Walking, enemy.state);
		Assert.Equal(3, enemy.shoot_particles.emitted);
		Run(0.5f);
		Assert.Equal(0.0f, enemy.transform.position.y);
	}

	[Fact]
	public void IdleHoldsFireWhileGoingToCharge(){
		game.going_to_charge = true;
		Run(3.0f);
		Assert.Equal(UnitState.Idle, enemy.state);
		Assert.Equal(1, enemy.shoot_particles.emitted);
		game.going_to_charge = false;
		Run(1.0f);
		Assert.Equal(2, enemy.shoot_particles.emitted);
	}

	[Fact]
	public void HitKnocksBackAndTints(){
		game.going_to_charge = true;
		Run(3.0f);
		float y = enemy.transform.position.y;
		// Taking 4 from 10 leaves 6 of max_health 10, so the bar's x scale is 0.6.
		enemy.ApplyDamage(4, game.allies[0]);
		Assert.Equal(6, enemy.health);
		Assert.Equal(0.6f, enemy.health_bar.Value, 4);
		Run(0.1f);
		Assert.True(enemy.transform.position.y > y);
		enemy.ApplyDamage(1, null);
		Run(0.5f);
		Assert.Equal(y, enemy.transform.position.y);
		Assert.Equal(Color.grey, enemy.renderer.material.colors["_TintColor"]);
	}

	[Fact]
	public void KillPaysOnceAndLeavesACorpse(){
		Engine.Frame(0.02f);
		Vector3 position = enemy.transform.position;
		enemy.ApplyDamage(10, game.allies[0]);
		// The second call hits an enemy that is already dead and must pay nothing more.
		enemy.ApplyDamage(10, game.allies[0]);
		// The reward of 100 raised by the damager's Guile of 20 percent.
		Assert.Equal(120, game.player_money);
		Assert.Equal("120", LastText());
		Assert.DoesNotContain(enemy, game.enemies);
		// A destroyed object converts to false.
		Assert.False(enemy);
		CorpseScript[] corpses = Object.FindObjectsOfType<CorpseScript>();
		Assert.Equal(position, corpses[corpses.Length - 1].transform.position);
		Assert.Same(enemy.animations[2], corpses[corpses.Length - 1].GetComponent<SD_AnimatedSprite>().animation);
	}

	[Fact]
	public void KillWithNoDamagerPaysByAveragePay(){
		Engine.Frame(0.02f);
		game.allies[1].pay = 300;
		enemy.ApplyDamage(10, null);
		// The average pay of 200 raises the reward of 100 by 200 percent.
		Assert.Equal(300, game.player_money);
	}

	[Fact]
	public void FullDodgeLeavesTheAllyWhole(){
		game.allies[0].dodge = 100;
		RunToShot();
		Assert.Equal(10.0f, game.allies[0].health);
		Assert.Equal("Dodged!", LastText());
	}

	[Fact]
	public void NoLivingAllyInRangeIsNotShot(){
		// Ally 1, at x -20, is the only one left, and the test expects it to be out of range.
		game.allies[0].dead = true;
		Run(3.0f);
		Assert.Equal(0, enemy.shoot_particles.emitted);
	}
}

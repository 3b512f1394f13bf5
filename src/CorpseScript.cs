/*
 * Setup places the corpse and plays the death animation on the SD_AnimatedSprite it needs on the
 * same object.
 */
using UnityEngine;

public class CorpseScript : MonoBehaviour {

	public void Setup(Texture texture, Vector3 position, bool flipped, PST_Animation death_animation){
		transform.position = position;
		SD_AnimatedSprite sprite = GetComponent<SD_AnimatedSprite>();
		sprite.texture = texture;
		sprite.FlipX = flipped;
		sprite.StartAnimation(death_animation);
	}
}

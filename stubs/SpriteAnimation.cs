// Replaces the sprite animation package, which can't be had here. It draws nothing.
using UnityEngine;

public class PST_Animation {
	public int first_frame;
	public int frame_count;
	public float frames_per_second;
	public bool loop;

	public PST_Animation(int first_frame, int frame_count, float frames_per_second, bool loop){
		this.first_frame = first_frame;
		this.frame_count = frame_count;
		this.frames_per_second = frames_per_second;
		this.loop = loop;
	}
}

public class SD_AnimatedSprite : MonoBehaviour {

	public Texture texture;
	public bool FlipX;
	public int frame;
	public PST_Animation animation;

	private bool playing;
	private float play_time;

	public void SetFrame(int new_frame){
		frame = new_frame;
		playing = false;
	}

	public void StartAnimation(){
		StartAnimation(animation);
	}

	public void StartAnimation(PST_Animation new_animation){
		animation = new_animation;
		playing = animation != null;
		play_time = 0.0f;
		if(playing){
			frame = animation.first_frame;
		}
	}

	void Update(){
		if(playing){
			play_time += Time.deltaTime;
			int step = (int)(play_time * animation.frames_per_second);
			if(step >= animation.frame_count){
				step = animation.loop ? step % animation.frame_count : animation.frame_count - 1;
			}
			frame = animation.first_frame + step;
		}
	}
}

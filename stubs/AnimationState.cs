// Stand-in for UnityEngine.AnimationState: one clip of an Animation, its time and speed; its length is the host's (EngineHost.SetAnimationLength, 1 s by default).
namespace UnityEngine
{
	public class AnimationState
	{
		private readonly string _name;
		internal Animation owner;
		internal bool playing;

		public float speed = 1f;
		public float time;

		internal AnimationState(Animation owner, string name)
		{
			this.owner = owner;
			_name = name;
		}

		public string name => _name;

		public float length => EngineHost.AnimationLength(_name);

		public float normalizedTime => length > 0f ? time / length : 0f;

		internal AnimationState CopyFor(Animation animation)
		{
			AnimationState copy = new AnimationState(animation, _name);
			copy.speed = speed;
			copy.time = time;
			copy.playing = playing;
			return copy;
		}

		internal void Advance(float dt)
		{
			time += dt * speed;
			if (time >= length || time < 0f)
			{
				playing = false;
				time = 0f;
			}
		}
	}
}

// Stand-in for UnityEngine.AudioSource: plays no samples; Play writes "sound: CLIPNAME" to the host's output and plays on from time for the rest of clip.length / pitch, unless it loops.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		private bool _playing;
		private bool _paused;

		public bool isPlaying => _playing && !_paused;

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			EngineHost.Emit("sound: " + clip.name);
			_playing = true;
			_paused = false;
		}

		public void Pause()
		{
			_paused = _playing;
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			time = 0f;
		}

		internal override void Tick(float dt)
		{
			if (!isPlaying)
			{
				return;
			}
			time += dt * pitch;
			float length = clip == null ? 0f : clip.length;
			if (time < length)
			{
				return;
			}
			if (loop && length > 0f)
			{
				time %= length;
			}
			else
			{
				Stop();
			}
		}
	}
}

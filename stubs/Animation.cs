// Stand-in for UnityEngine.Animation: plays clips by name, one at a time; a clip plays for its length / speed, then stops.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		private List<AnimationState> _states = new List<AnimationState>();

		public AnimationState this[string name] => State(name);

		public bool isPlaying => Own().Exists(s => s.playing);

		public bool Play(string animation)
		{
			AnimationState state = State(animation);
			foreach (AnimationState s in Own())
			{
				s.playing = false;
			}
			state.time = 0f;
			state.playing = true;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in Own())
			{
				s.playing = false;
				s.time = 0f;
			}
		}

		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in Own())
			{
				if (s.name == name)
				{
					return s.playing;
				}
			}
			return false;
		}

		internal override void Tick(float dt)
		{
			foreach (AnimationState s in Own())
			{
				if (s.playing)
				{
					s.Advance(dt);
				}
			}
		}

		private AnimationState State(string name)
		{
			foreach (AnimationState s in Own())
			{
				if (s.name == name)
				{
					return s;
				}
			}
			AnimationState state = new AnimationState(this, name);
			_states.Add(state);
			return state;
		}

		// A copy made by Instantiate shares its original's states until it takes copies of its own.
		private List<AnimationState> Own()
		{
			for (int i = 0; i < _states.Count; i++)
			{
				if (_states[i].owner != this)
				{
					_states[i] = _states[i].CopyFor(this);
				}
			}
			return _states;
		}
	}
}

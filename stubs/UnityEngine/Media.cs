// Engine stand-in: audio, animation, particle emitters and renderers; each play, stop, crossfade and
// emitter switch is logged.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts one second unless it is set, while a Unity clip's length comes from its
		/// audio data.
		/// </summary>
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1, volume = 1;
		bool playing;
		float endTime;

		public bool isPlaying { get { return playing && (loop || Time.time < endTime); } }
		public void Play()
		{
			playing = true;
			endTime = Time.time + (clip ? clip.length : 0);
			Engine.Log("[audio] " + name + " plays " + (clip ? clip.name : "nothing") + (loop ? " (loop)" : "") + " volume " + volume);
		}
		public void Stop()
		{
			if (isPlaying) Engine.Log("[audio] " + name + " stops " + (clip ? clip.name : "nothing"));
			playing = false;
		}
		public void PlayOneShot(AudioClip shot)
		{
			Engine.Log("[audio] " + name + " plays once " + (shot ? shot.name : "nothing") + " volume " + volume);
		}
	}

	public class AnimationState
	{
		public string name;
		public float time, speed = 1, length = 1;
		internal bool playing;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip(string clip, float length) { states[clip] = new AnimationState { name = clip, length = length }; }
		/// <summary>
		/// An unknown clip name throws KeyNotFoundException here, where Unity's Animation indexer
		/// returns null.
		/// </summary>
		public AnimationState this[string clip] { get { return states[clip]; } }
		public bool IsPlaying(string clip) { return states[clip].playing; }
		public void CrossFade(string clip)
		{
			foreach (var s in states.Values) s.playing = false;
			var state = states[clip];
			state.playing = true;
			Engine.Log("[animation] " + name + " crossfades to " + clip + " speed " + state.speed + " from " + state.time.ToString("0.##"));
		}
		internal void Advance(float dt)
		{
			foreach (var s in states.Values)
			{
				if (!s.playing) continue;
				s.time += s.speed * dt;
				if (s.time < 0 || s.time > s.length)
				{
					s.playing = false;
					s.time = 0;
				}
			}
		}
	}

	public class ParticleEmitter : Component
	{
		bool emitting;
		public bool emit
		{
			get { return emitting; }
			set
			{
				if (value != emitting) Engine.Log("[particles] " + name + (value ? " on" : " off"));
				emitting = value;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
}

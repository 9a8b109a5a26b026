// Stands in for UnityEngine.Animator, Animation and ParticleSystem (state only; nothing animates or emits).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void Rebind() { bools.Clear(); }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public string playingName { get; private set; }

		public bool Play() { isPlaying = true; playingName = ""; return true; }
		public bool Play(string animation) { isPlaying = true; playingName = animation; return true; }
		public void Stop() { isPlaying = false; playingName = null; }
		public bool IsPlaying(string name) { return isPlaying && playingName == name; }
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
		}

		public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;
		public int maxParticles { get; set; } = 1000;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public bool IsAlive() { return isPlaying; }
		public int GetParticles(Particle[] particles) { return 0; }
	}
}

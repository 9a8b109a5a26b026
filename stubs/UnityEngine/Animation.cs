// Stands in for UnityEngine.Animator, Animation and ParticleSystem (state only; nothing animates or
// emits: the host sets the particles a system holds).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public List<string> triggers = new List<string>();

		/// <summary>
		/// Triggers are only appended to a list here, never consumed by a transition as in Unity.
		/// </summary>
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void Rebind() { bools.Clear(); }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		string playing;

		public bool Play() { isPlaying = true; playing = ""; return true; }
		public bool Play(string animation) { isPlaying = true; playing = animation; return true; }
		public void Stop() { isPlaying = false; playing = null; }
		public bool IsPlaying(string name) { return isPlaying && playing == name; }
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
		/// <summary>
		/// Only mirrors isPlaying here; Unity's stays true while particles live on after Stop.
		/// </summary>
		public bool IsAlive() { return isPlaying; }
		Particle[] held = new Particle[0];

		// The host sets the particles the system holds; GetParticles copies them.
		public void SetParticles(Particle[] particles, int size) { held = particles.Take(size).ToArray(); }
		public int GetParticles(Particle[] particles)
		{
			int count = Math.Min(held.Length, particles.Length);
			Array.Copy(held, particles, count);
			return count;
		}
	}
}

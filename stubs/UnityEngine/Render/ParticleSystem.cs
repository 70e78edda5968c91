// Stand-in for Unity 4.x's ParticleSystem and ParticleSystem.Particle (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps its playing state and its particles; nothing moves, ages or is drawn.
	/// </summary>
	public class ParticleSystem : Component
	{
		/// <summary>Unity's default start lifetime of an emitted particle, in seconds.</summary>
		private const float START_LIFETIME = 5f;

		public struct Particle
		{
			private Vector3 _position;
			private float _lifetime;

			public Vector3 position
			{
				get { return _position; }
				set { _position = value; }
			}

			public float lifetime
			{
				get { return _lifetime; }
				set { _lifetime = value; }
			}
		}

		private bool _isPlaying;
		private float _duration = 5f;
		private List<Particle> _particles;

		public float duration
		{
			get { return _duration; }
		}

		public bool isPlaying
		{
			get { return _isPlaying; }
		}

		public void Play()
		{
			Play(true);
		}

		/// <summary>Plays this system, and those of the children too when withChildren is set.</summary>
		public void Play(bool withChildren)
		{
			SetPlaying(true, withChildren);
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			SetPlaying(false, withChildren);
		}

		/// <summary>Adds count particles at the system's position.</summary>
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Particle p = new Particle();
				p.position = transform.position;
				p.lifetime = START_LIFETIME;
				Particles().Add(p);
			}
		}

		/// <summary>Copies as many particles as fit into particles and returns that number.</summary>
		public int GetParticles(Particle[] particles)
		{
			int count = System.Math.Min(particles.Length, Particles().Count);
			Particles().CopyTo(0, particles, 0, count);
			return count;
		}

		/// <summary>The particles become the first size of particles.</summary>
		public void SetParticles(Particle[] particles, int size)
		{
			Particles().Clear();
			for (int i = 0; i < size; i++) _particles.Add(particles[i]);
		}

		private List<Particle> Particles()
		{
			if (_particles == null) _particles = new List<Particle>();
			return _particles;
		}

		private void SetPlaying(bool playing, bool withChildren)
		{
			if (!withChildren)
			{
				_isPlaying = playing;
				return;
			}
			ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < systems.Length; i++) systems[i]._isPlaying = playing;
		}
	}
}

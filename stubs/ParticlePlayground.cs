// Stands in for the Particle Playground plug-in: a particle system that only remembers whether it emits.
using UnityEngine;

namespace ParticlePlayground {
  public class PlaygroundParticlesC : MonoBehaviour {
    public bool emit;
  }
}

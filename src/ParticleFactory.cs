/*
 * Spawns a pooled particle effect and restarts it. The root system is played with its children,
 * then every system from GetComponentsInChildren, root included, is cleared of leftover particles
 * and played again.
 */
using UnityEngine;

public class ParticleFactory 
{
    public static GameObject CreateParticles(Vector3 position, Quaternion rotation, ParticlePoolManager.ParticleType particleType)
    {
        GameObject particleGO = ParticlePoolManager.Instance.Instantiate(particleType, position, rotation);

        ParticleSystem ps = particleGO.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Play(true);
        }

        ParticleSystem[] childrenPS = particleGO.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem cPS in childrenPS)
        {
            cPS.Clear();
            cPS.Play(true);
        }

        return particleGO;
    }
}

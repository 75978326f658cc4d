// Stand-in for Unity's Rigidbody (engine not rebuilt): mass 1, no gravity; Physics.Simulate moves it by velocity.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }

        // Unity's default ForceMode.Force over one fixed step, falling off linearly to 0 at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (dist > explosionRadius || dist == 0f) return;
            velocity += d / dist * (explosionForce * (1f - dist / explosionRadius) * Engine.FixedDeltaTime);
        }
    }
}

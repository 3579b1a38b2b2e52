// Stand-in for UnityEngine's physics components: they hold their values and nothing is simulated;
// contacts come from the player program (Host.NewCollision / Host.Send).
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal Vector3 velocity;
        internal bool sleeping;

        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void MovePosition(Vector3 position) => transform.position = position;

        // A force over one frame: the velocity changes by force / mass * deltaTime.
        public void AddForce(float x, float y, float z)
        {
            if (!isKinematic)
            {
                velocity = velocity + new Vector3(x, y, z) * (Time.deltaTime / Math.Max(mass, 1e-7f));
                sleeping = false;
            }
        }

        public void Sleep()
        {
            sleeping = true;
            velocity = Vector3.zero;
        }

        public void WakeUp() => sleeping = false;
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class SphereCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Collision
    {
        internal Collision()
        {
        }

        public Collider collider { get; internal set; }
    }
}

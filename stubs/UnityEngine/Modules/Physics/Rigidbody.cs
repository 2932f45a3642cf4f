// Stand-in for Unity's UnityEngine.Rigidbody: velocities, body settings and the forces added kept as state; nothing is simulated.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
    }

    public class Rigidbody : Component
    {
        // Forces and torques added since the body was made (world space, in the units of each
        // ForceMode as given). With no simulation step they are never applied or cleared.
        private Vector3 m_Force;
        private Vector3 m_Torque;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }

        // The body's pose is its transform's.
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        // Without interpolation steps the move takes effect at once.
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            m_Force += force;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            m_Force += transform.rotation * force;
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            m_Torque += torque;
        }

        // A force at a point also turns the body about its centre (its position here).
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            m_Force += force;
            m_Torque += Vector3.Cross(position - transform.position, force);
        }

        // Pushes away from the explosion, falling off linearly to zero at the radius (Unity's rule).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = distance > 0f ? away / distance : Vector3.up;
            m_Force += direction * (explosionForce * falloff);
        }

        public Vector3 GetAccumulatedForce()
        {
            return m_Force;
        }

        public Vector3 GetAccumulatedTorque()
        {
            return m_Torque;
        }
    }
}

// Stand-in for Unity's UnityEngine.CharacterController: capsule settings kept as state, moves applied to the transform unobstructed; no collisions are simulated.
namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags
    {
        None = 0,
    }

    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public bool detectCollisions { get; set; } = true;

        // True when the last move touched ground; there are no colliders, so a move never does.
        public bool isGrounded { get; private set; }

        // Moves by the given offset; with nothing to collide with, the whole offset is applied.
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            isGrounded = false;
            return CollisionFlags.None;
        }

        // Moves horizontally at the given speed for this frame (the y component is ignored, as in
        // Unity). Gravity has no ground to stop it here, so none is applied.
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            return isGrounded;
        }

        internal override Bounds LocalBounds()
        {
            return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
        }
    }
}

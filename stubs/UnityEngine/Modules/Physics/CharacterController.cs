// Stand-in for Unity's UnityEngine.CharacterController: capsule settings kept as state, moves applied to the transform;
// the only collision is with the floor the host gives (Engine.Floor).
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

        // True when the last move touched the floor.
        public bool isGrounded { get; private set; }

        // Moves by the given offset; a move that would take the capsule's bottom from above the floor under it
        // (StandIn.Engine.Floor) to below it ends standing on the floor, grounded.
        public CollisionFlags Move(Vector3 motion)
        {
            float bottom = center.y - height * 0.5f;
            float floor = StandIn.Engine.Floor == null ? float.NegativeInfinity : StandIn.Engine.Floor(this);
            Vector3 position = transform.position + motion;
            isGrounded = transform.position.y + bottom >= floor - SkinWidth && position.y + bottom <= floor;
            if (isGrounded)
            {
                position.y = floor - bottom;
            }
            transform.position = position;
            return CollisionFlags.None;
        }

        // How far into the floor the capsule's bottom may start a move and still stand on it (Unity's default skin).
        const float SkinWidth = 0.08f;

        // Moves horizontally at the given speed for this frame (the y component is ignored, as in
        // Unity); no gravity is applied.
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

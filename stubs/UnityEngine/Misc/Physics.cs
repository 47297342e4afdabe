// Stand-in for the engine's physics contacts (UnityEngine Collider, Collision): plain, no simulation; a contact is built by the host and sent as a message.
namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; private set; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }
    }
}

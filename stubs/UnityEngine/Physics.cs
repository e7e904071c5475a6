// Stand-in for the Unity engine (not the engine itself): Collider and Collider2D as boxes around their objects.
namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public Vector3 center;               // offset from transform.position
        public Vector3 size = Vector3.one;   // rotation and scale are ignored

        internal override void OnDisabled() => Scene.DropPairs(this);
        internal override void OnLeftHierarchy() => Scene.DropPairs(this);
    }

    public class Collider2D : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;   // x and y only

        internal override void OnDisabled() => Scene.DropPairs(this);
        internal override void OnLeftHierarchy() => Scene.DropPairs(this);
    }
}

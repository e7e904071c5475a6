// Stand-in for the Unity engine (not the engine itself): NavMeshAgent, moving straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        bool hasDestination;
        Vector3 target;

        public Vector3 destination => target;

        // Ignored while disabled or inactive.
        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            this.target = target;
            hasDestination = true;
            return true;
        }

        // A disabled agent drops its path: enabled again, it is not stopped and has no destination.
        internal override void OnDisabled()
        {
            isStopped = false;
            hasDestination = false;
        }

        // Agent phase: straight toward the destination, landing on it when within one step.
        internal void Step()
        {
            if (isStopped || !hasDestination) return;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}

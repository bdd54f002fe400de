// Stand-in for the engine's navigation: no navmesh, every path is complete, and the agent moves in
// a straight line over the ground (its height kept) toward its destination at speed, turning at
// angularSpeed.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathInvalid }

    public class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public Vector3 destination { get; private set; }
        public bool hasPath { get; private set; }

        public float remainingDistance { get { return hasPath ? Flat(destination - transform.position).magnitude : 0f; } }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        public void ResetPath() { hasPath = false; }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            if (!enabled || !hasPath) return;
            var step = Flat(destination - transform.position);
            if (angularSpeed > 0f && step.magnitude > 0.01f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(step), angularSpeed * Time.deltaTime);
            transform.position += Vector3.ClampMagnitude(step, speed * Time.deltaTime);
        }
    }
}

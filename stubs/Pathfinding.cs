// Stand-in for the A* Pathfinding Project: IAstarAI and AIPath as src/ calls them, with no graph.
// A path is the straight line to the destination, in the plane of the 2D level.
using UnityEngine;

namespace Pathfinding
{
    public interface IAstarAI
    {
        Vector3 position { get; }
        Vector3 destination { get; set; }
        bool pathPending { get; }
        bool reachedEndOfPath { get; }
        bool hasPath { get; }
        void SearchPath();
    }

    public class AIPath : MonoBehaviour, IAstarAI
    {
        private Vector3 _end;
        public float maxSpeed = 1f;
        public float endReachedDistance = 0.2f;

        public Vector3 position => transform.position;
        public Vector3 destination { get; set; }
        /// <summary>
        /// Always false; the library's is true while a path is computed.
        /// </summary>
        public bool pathPending => false;
        public bool hasPath { get; private set; }
        public bool reachedEndOfPath => hasPath && Vector3.Distance(position, _end) <= endReachedDistance;

        public void SearchPath()
        {
            _end = new Vector3(destination.x, destination.y, position.z);
            hasPath = true;
        }

        private void Update()
        {
            var left = _end - position;
            var step = maxSpeed * Time.deltaTime;
            if (hasPath)
            {
                transform.position = left.magnitude <= step ? _end : position + left.normalized * step;
            }
        }
    }
}

// Stand-in for the Unity Standard Assets script WaypointProgressTracker, written from its callers:
// it moves an AI kart's target from waypoint to waypoint round the current circuit, and
// ChangeCircuit switches the target onto the next circuit.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour
    {
        /// <summary>Each circuit is an ordered list of waypoints round the loop.</summary>
        public List<Transform[]> circuits = new List<Transform[]>();
        public Transform target;
        /// <summary>How near the kart must come to the target's waypoint before the target moves on.</summary>
        public float pointThreshold = 4;
        int circuit;
        int waypoint;

        void Start()
        {
            PlaceTarget();
        }

        void Update()
        {
            Transform[] points = circuits[circuit];
            if (Vector3.Distance(transform.position, points[waypoint].position) < pointThreshold)
            {
                waypoint = (waypoint + 1) % points.Length;
                PlaceTarget();
            }
        }

        /// <summary>Switches to the next circuit, keeping the waypoint index.</summary>
        public void ChangeCircuit()
        {
            circuit = (circuit + 1) % circuits.Count;
            PlaceTarget();
        }

        void PlaceTarget()
        {
            Transform point = circuits[circuit][waypoint];
            target.position = point.position;
            target.rotation = point.rotation;
        }
    }
}

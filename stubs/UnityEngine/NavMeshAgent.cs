// Stand-in for the Unity engine's NavMeshAgent: walks its transform straight to the destination at its speed (there is no navigation mesh).
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		Vector3 target;
		bool hasTarget, stopped;

		public float speed = 3.5f;
		public float stoppingDistance;

		public Vector3 destination
		{
			get { return hasTarget ? target : transform.position; }
			set { target = value; hasTarget = true; }
		}

		// Until the agent is disabled and enabled again.
		public void Stop() { stopped = true; }

		internal override void EnabledChanged() { stopped = hasTarget = false; }

		// Moves toward the destination, facing the way it goes, until within stoppingDistance.
		internal void Move()
		{
			if (!enabled || stopped || !hasTarget || !gameObject.activeInHierarchy) return;
			Vector3 d = target - transform.position;
			float dist = d.magnitude;
			if (dist <= stoppingDistance || dist == 0f) return;
			transform.position += d / dist * Mathf.Min(speed * Time.deltaTime, dist);
			Vector3 flat = new Vector3(d.x, 0f, d.z);
			if (flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}

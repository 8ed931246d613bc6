// Stand-in for hoMove, the waypoint mover of a path-movement package: it walks its waypoints at
// its speed and raises onWaypointReached at each one (the scene wires it to
// PlayerShootController.Pause).
using UnityEngine;
using UnityEngine.Events;

public class hoMove : MonoBehaviour
{
	public Transform[] waypoints;
	public float speed = 5f;
	public UnityEvent onWaypointReached = new UnityEvent();
	public int currentPoint;
	bool moving, reached;

	/// <summary>Puts the mover on waypoint index, reported as reached on its next Update.</summary>
	public void setCurrentPoint(int index)
	{
		currentPoint = index;
		transform.position = waypoints[index].position;
		moving = false;
		reached = true;
	}

	public void Pause()
	{
		moving = false;
	}

	/// <summary>Heads for the next waypoint, if there is one.</summary>
	public void Resume()
	{
		moving = getNextPoint() != null;
	}

	public Transform getNextPoint()
	{
		return currentPoint + 1 < waypoints.Length ? waypoints[currentPoint + 1] : null;
	}

	void Update()
	{
		if (moving)
		{
			Transform next = getNextPoint();
			transform.position = Vector3.MoveTowards(transform.position, next.position, speed * Time.deltaTime);
			if (transform.position == next.position)
			{
				currentPoint++;
				moving = getNextPoint() != null;
				reached = true;
			}
		}
		if (reached)
		{
			reached = false;
			onWaypointReached.Invoke();
		}
	}
}

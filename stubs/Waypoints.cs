// Stand-in for the outside waypoint asset (FollowType, FollowDirection, WaypointProExtensions): the
// host declares named paths, closed shapes of points relative to where the follower starts; a
// follower moves along one at speed units a second each frame, forward or in reverse, looping, until
// StopFollowing halts it where it is.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum FollowType { Loop }
public enum FollowDirection { Forward, Backward }

public static class WaypointProExtensions
{
	public static readonly Dictionary<string, Vector3[]> paths = new Dictionary<string, Vector3[]>();

	public static void FollowPath(this Transform t, string path, float speed, FollowType type, FollowDirection direction)
	{
		PathFollower f = t.GetComponent<PathFollower>() ?? t.gameObject.AddComponent<PathFollower>();
		f.pts = paths[path].Select(p => t.position + p).ToArray();
		f.dir = direction == FollowDirection.Forward ? 1 : -1;
		f.next = (f.pts.Length + f.dir) % f.pts.Length;
		f.speed = speed;
		f.enabled = true;
	}

	public static void StopFollowing(Transform t)
	{
		PathFollower f = t.GetComponent<PathFollower>();
		if (f != null) f.enabled = false;
	}
}

public class PathFollower : MonoBehaviour
{
	internal Vector3[] pts;
	internal int dir, next;
	internal float speed;

	void Update()
	{
		float left = speed * Time.deltaTime;
		while (left > 0)
		{
			Vector3 to = pts[next] - transform.position;
			float d = to.magnitude;
			if (d > left) { transform.position += to * (left / d); return; }
			transform.position = pts[next];
			left -= d;
			next = (next + dir + pts.Length) % pts.Length;
		}
	}
}

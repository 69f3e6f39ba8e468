// Stand-in for the outside asset DigitalRuby.AnimatedLineRenderer: a renderer, so it draws nothing;
// it keeps its colours and the points queued for the drawn line.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.AnimatedLineRenderer
{
	public class AnimatedLineRenderer : MonoBehaviour
	{
		public Color StartColor = Color.white, EndColor = Color.white;
		public readonly List<Vector3> points = new List<Vector3>();
		public void Enqueue(Vector3 p) => points.Add(p);
	}
}

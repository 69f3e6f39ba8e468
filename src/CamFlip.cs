/*
 * Mirrors this camera's image left to right by negating the projection's x axis before each cull,
 * inverting face culling only while it renders.
 */
using UnityEngine;
[ExecuteInEditMode]

public class CamFlip : MonoBehaviour
{

	Camera cam;

	void Start()
	{
		cam = GetComponent<Camera>();
	}

	void OnPreCull()
	{
		cam.ResetWorldToCameraMatrix();
		cam.ResetProjectionMatrix();
		cam.projectionMatrix = cam.projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
	}

	void OnPreRender()
	{
		GL.invertCulling = true;
	}

	void OnPostRender()
	{
		GL.invertCulling = false;
	}
}

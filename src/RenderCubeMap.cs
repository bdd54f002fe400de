/*
 * After each render of the attached camera, copies the scene into the assigned cubemap whenever
 * the frame-time check passes.
 */
using UnityEngine;

public class RenderCubeMap : MonoBehaviour
{
	#region Variables

	public Cubemap CubeMap;
    private Camera cubemapCamera;

	#endregion

	#region Unity Methods

	void Awake ()
	{
		cubemapCamera = GetComponent<Camera> ();
	}

    void OnPostRender()
    {
        if (Time.deltaTime < 16)
        {
            cubemapCamera.RenderToCubemap(CubeMap);
        }
    }
	#endregion
}

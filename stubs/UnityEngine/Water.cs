// Stand-ins for the water of Unity's standard assets, not the real renderer: each only writes to the
// log which tile it was handed and for which camera.
using UnityEngine;

public class PlanarReflection : MonoBehaviour
{
    public void WaterTileBeingRendered(Transform tr, Camera currentCam)
    {
        Debug.Log("PlanarReflection: " + tr.name + " for the camera at " + currentCam.transform.position);
    }
}

public class WaterBase : MonoBehaviour
{
    public void WaterTileBeingRendered(Transform tr, Camera currentCam)
    {
        Debug.Log("WaterBase: " + tr.name + " for the camera at " + currentCam.transform.position);
    }
}

/*
 * Holds per-level settings, such as the route that Player follows; on Start it moves the object
 * named FailTrigger to failTriggerDepth on Y and keeps its X and Z.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public RouteHandler _route;
    public int aiCount = 2;
    public GameObject[] endPodiums;
    public Transform endCamPos;
    public int failTriggerDepth = -1;

    public bool pathAnimationType;
    public bool isBonusLevel;
    private void Start()
    {
        if(GameObject.Find("FailTrigger"))
        {
            GameObject.Find("FailTrigger").transform.position = new Vector3(GameObject.Find("FailTrigger").transform.position.x, failTriggerDepth, GameObject.Find("FailTrigger").transform.position.z);
        }
    }
}

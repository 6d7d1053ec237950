/*
 * Registers the first instance and caches its Camera, which PlayerTracker.snapScreen renders from.
 */
using UnityEngine;

public class MainCamPref : MonoBehaviour {

    public static MainCamPref _mcp;

    public Camera mainc;

    void Awake()
    {
        if (_mcp == null)
        {
            _mcp = this;
            mainc = this.GetComponent<Camera>();
        }
    }
}

/*
 * Pulses skybox exposure between 0 and 2 every frame, one cycle per 36 seconds.
 */
using UnityEngine;

public class SkyboxRotate : MonoBehaviour {
	void Start () {
	
	}
	void Update () {
        RenderSettings.skybox.SetFloat("_Exposure", Mathf.Sin(Time.time * Mathf.Deg2Rad * 10) + 1);
	}
}

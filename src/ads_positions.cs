/*
 * Holds the camera points and, at the same index, the seconds that camera_ads waits at each one.
 */
using UnityEngine;

public class ads_positions : MonoBehaviour {

    public Transform[] ads_pos;
    public int[] ads_times=new int[43];
}

/*
 * Links a hit collider to the network view that damage RPCs send.
 */
using UnityEngine;

public class parent_viewID : MonoBehaviour {
    public NetworkView viewID;
    public player_health script_health;
}

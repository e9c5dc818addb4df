/*
 * Holds two inspector-set arrays of soldier position transforms, one per group.
 */
using UnityEngine;

public class soldier_positions : MonoBehaviour {
    public Transform[] soldierPositions_groupOne;
    public Transform[] soldierPositions_groupTwo;
}

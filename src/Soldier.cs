/*
 * Holds a soldier's hit points.
 */
using UnityEngine;

public class Soldier : MonoBehaviour {
    public float hp;
}

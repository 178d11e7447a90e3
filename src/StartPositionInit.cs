/*
 * A component exposing a single public float, groundY, which can be edited in the Inspector.
 */
using UnityEngine;

public class StartPositionInit : MonoBehaviour 
{
    public float groundY;
}

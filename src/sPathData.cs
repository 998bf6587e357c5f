/*
 * Serializable struct holding Vector3 path nodes, a look-at point, a rotation, a field of view, an
 * end time and a loop flag.
 */
using UnityEngine;

[System.Serializable]
public struct sPathData
{
    public Vector3 LookAtPos;
    public Vector3[] Nodes;
    public float EndTime;
    public Vector3 Rotate;
    public float Fov;
    public bool Loop;
}

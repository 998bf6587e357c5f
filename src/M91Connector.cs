/*
 * Holds one static string, UIN, shared across the app and starting empty.
 */
using UnityEngine;
public class M91Connector : MonoBehaviour
{
    public static string UIN = string.Empty;
}

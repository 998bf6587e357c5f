using UnityEngine;
/// <summary>
/// An empty component. Attaching it adds no behaviour.
/// </summary>
public class MIABEventListener : MonoBehaviour
{
    

}

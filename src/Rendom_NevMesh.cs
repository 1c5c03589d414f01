using UnityEngine;

/// <summary>
/// An animal's wandering over the nav mesh; get_hit tells it that the animal has been shot.
/// </summary>
public class Rendom_NevMesh : MonoBehaviour
{
    public bool get_hit;
}

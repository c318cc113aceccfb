using UnityEngine;

/// <summary>
/// Marqueur, comme poteauAttaches.
/// </summary>
public class grilleparefilet45 : MonoBehaviour
{
}

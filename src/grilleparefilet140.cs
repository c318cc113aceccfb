using UnityEngine;

/// <summary>
/// Marqueur, comme poteauAttaches.
/// </summary>
public class grilleparefilet140 : MonoBehaviour
{
}

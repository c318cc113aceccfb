using UnityEngine;

/// <summary>
/// Marqueur, comme poteauAttaches.
/// </summary>
public class containerProduitsDevis : MonoBehaviour
{
}

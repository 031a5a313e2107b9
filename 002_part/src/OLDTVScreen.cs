using UnityEngine;

/// <summary>
/// The old television screen filter of the 3D room; it draws only.
/// </summary>
public class OLDTVScreen : MonoBehaviour
{
}

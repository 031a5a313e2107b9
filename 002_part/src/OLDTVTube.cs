using UnityEngine;

/// <summary>
/// The old television tube filter of the 3D room; it draws only.
/// </summary>
public class OLDTVTube : MonoBehaviour
{
}

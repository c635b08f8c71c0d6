using UnityEngine;
using lannebex.domain;
using lannebex.device;
/// <summary>
/// Empty component; it has no fields or methods.
/// </summary>
public class SteamLeaderboards : MonoBehaviour
{
    
}

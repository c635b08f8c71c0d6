/*
 * An empty component with no fields or behaviour.
 */
using UnityEngine;
using lannebex.domain;
public class SteamLeaderboards : MonoBehaviour
{
    
}

/*
 * An internal, empty component with no fields or behaviour.
 */
using UnityEngine;
using lannebex;

internal class SteamStatsAndAchievements : MonoBehaviour
{


}

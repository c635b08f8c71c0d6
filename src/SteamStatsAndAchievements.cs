using UnityEngine;
using lannebex;
using lannebex.Utility;

/// <summary>
/// Empty internal component with no fields or methods.
/// </summary>
internal class SteamStatsAndAchievements : MonoBehaviour
{


}

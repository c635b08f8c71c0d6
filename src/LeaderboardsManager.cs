/*
 * Holds inspector references to leaderboard rows and an activity indicator.
 */
using UnityEngine;
using System.Collections.Generic;
using lannebex.domain;

public class LeaderboardsManager : MonoBehaviour
{
    public List<GameObject> entries;
    
    public GameObject activityIndicator;
}

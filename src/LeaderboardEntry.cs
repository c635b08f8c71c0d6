/*
 * Holds inspector references to one leaderboard row's display objects.
 */
using UnityEngine;

public class LeaderboardEntry : MonoBehaviour
{
        public GameObject GlobalRankText;
    public GameObject PlayerAvatarImage;
    public GameObject PlayerNameText;
    public GameObject PlayerScoreText;
}

using UnityEngine;
using UnityEngine.SceneManagement;
using lannebex.domain;

/// <summary>
/// Starts disabled; once enabled it moves to the next level, with ads.
/// </summary>
public class TransitionNext : MonoBehaviour
{
    void Start()
    {
        AppController.Instance.MoveToLevel(SceneManager.GetActiveScene().buildIndex + 1, true);
    }
}

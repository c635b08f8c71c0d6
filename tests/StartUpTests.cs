using lannebex.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartUpTests : GameTest
{
    [Fact]
    public void StartScriptLeadsThroughLoadScreenToTheFirstLevel()
    {
        Host.LoadFirstScene();
        Assert.Equal(1, AppController.Instance.SessionCount);
        Assert.True(RunUntil(() =>
        {
            if (Time.frameCount % 60 == 0) Host.Press("Fire1");
            return SceneManager.GetActiveScene().buildIndex == 2;
        }));
        Assert.Equal(2, AppController.Instance.LastPlayedGameLevel);
        Assert.Equal(2, AppController.Instance.MaxPlayedLevel);
    }
}

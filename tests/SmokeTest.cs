using UnityEngine.SceneManagement;
using Xunit;

public class SmokeTest : GameTest
{
    [Fact]
    public void SplashOpensHome()
    {
        Do("wait 3");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }
}

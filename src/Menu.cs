using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public void GotoScene(string scene)
    {
        ResetPlay();
        SceneManager.LoadScene(scene);
    }

    public void RestartScene()
    {
        ResetPlay();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // Game state and time scale are static, so a new scene starts driving at full speed.
    void ResetPlay()
    {
        WaveRider.state = WaveRider.GameState.Driving;
        WaveRider.gameSpeed = 1;
        Time.timeScale = 1;
    }
}

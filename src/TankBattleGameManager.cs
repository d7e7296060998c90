/*
 * Sets up a tank battle: Start unfreezes time, publishes this manager through the static TankGame
 * holder, finds the scene's TankController and TankHUD, and zeroes the shared score. Pause unlocks
 * the mouse, stops time and opens the HUD menu if one was found.
 */
using HWRWeaponSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TankBattleGameManager : MonoBehaviour
{
    public TankController TankControl;
    public TankHUD HUD;
	private bool isGameOver;
	
	private void Start ()
	{
        // Undoes any zero timeScale left over from Pause.
        Time.timeScale = 1;
        TankGame.TankGameManager = this;
        TankControl = (TankController)FindObjectOfType(typeof(TankController));
        HUD = (TankHUD)FindObjectOfType(typeof(TankHUD));
        NewGame();
	}

  public void AddPlayerScore()
  {
  }

	public void NewGame ()
	{
		TankGame.PlayerScore = 0;
	}

	public void GameOver ()
	{
		isGameOver = true;
	}

  public void Pause()
  {
    MouseLock.MouseLocked = false;
    Time.timeScale = 0;
    if (HUD)
    {
      HUD.ShowMenu(true);
    }
  }

	private void Update ()
	{
        if (TankControl != null && TankControl.TargetTank == null)
        {
        }
	}
}

public static class TankGame
{
    public static TankBattleGameManager TankGameManager;
    public static int PlayerScore = 0;
}

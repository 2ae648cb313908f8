using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-16": reloads the game from its save (after the clock recovers, a new or downloaded save, the cutscene replay):
/// the running game is taken down and the game scene loaded anew.
/// </summary>
public class ReloadGameCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        GameFacade.Instance.DestroyGame();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }
}

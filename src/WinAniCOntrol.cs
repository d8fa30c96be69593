using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the win animation, then after three seconds sets the game status to win, which leads to
/// GameControl.Win and the end screen.
/// </summary>
public class WinAniCOntrol : MonoBehaviour
{
    public GameObject winAnimation;

    GameControl gameControl;

    void Awake()
    {
        gameControl = FindObjectOfType<GameControl>();
        winAnimation.SetActive(false);
    }

    public IEnumerator StartWinAnimations()
    {
        winAnimation.SetActive(true);

        yield return new WaitForSeconds(3);

        gameControl.SetGameStatus(GameControl.GameStatus.win);
    }
}

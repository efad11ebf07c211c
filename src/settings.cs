/*
 * Runs the in-game settings menu. One button slides the home, replay and both music icons in or
 * out through their TweenPositions. The music toggle mutes or unmutes all audio through
 * AudioListener.volume, and from Start onward only the icon that matches the volume is shown. Home
 * and replay go back through GameNavigationController.
 */
using UnityEngine;

public class settings : MonoBehaviour
{
    public GameObject home;
    public GameObject replay;
    bool isMenuOpen = false;
    public GameObject musicOn;
    public GameObject musicOff;
    bool soundPressed;
    void Start()
    {
        // Only a volume of exactly 0 counts as muted; any other value shows the on icon.
        if (AudioListener.volume == 0)
        {
            musicOff.SetActive(true);
            musicOn.SetActive(false);
        }
        else
        {
            musicOff.SetActive(false);
            musicOn.SetActive(true);
        }
    }
    void Update()
    {
    }
    public void OnSettingsClicked()
    {
        // isMenuOpen records which way the tweens last played, so each click reverses the one
        // before it.
        if (!isMenuOpen)
        {
            home.GetComponent<TweenPosition>().PlayForward();
            replay.GetComponent<TweenPosition>().PlayForward();
            musicOn.GetComponent<TweenPosition>().PlayForward();
            musicOff.GetComponent<TweenPosition>().PlayForward();
            SoundManager.Instance.PlayButton2Sound();
            isMenuOpen = true;
        }
        else if (isMenuOpen)
        {
            home.GetComponent<TweenPosition>().PlayReverse();
            replay.GetComponent<TweenPosition>().PlayReverse();
            musicOn.GetComponent<TweenPosition>().PlayReverse();
            musicOff.GetComponent<TweenPosition>().PlayReverse();
            SoundManager.Instance.PlayButton2Sound();
            isMenuOpen = false;
        }
    }
    public void OnHomeButtonClicked()
    {
        SoundManager.Instance.PlayButton1Sound();
        GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.MainMenu);
    }
    public void OnReplayButtonClicked()
    {
        SoundManager.Instance.PlayButton1Sound();
        // Pops to whatever state NavigationStackPeek returns, not to a fixed state as Home does.
        GameNavigationController.Instance.PopMenuToState(GameNavigationController.Instance.NavigationStackPeek());
    }
    public void SoundOnBtnCallBack()
    {
        // Toggles only between 0 and 1, so a partial volume counts as on and the next press sets
        // it to 0.
        if (AudioListener.volume == 0)
        {
            AudioListener.volume = 1;
            musicOff.SetActive(false);
            musicOn.SetActive(true);
        }
        else
        {
            AudioListener.volume = 0;
            musicOff.SetActive(true);
            musicOn.SetActive(false);
        }
    } 
}

/*
 * Runs the massage step. Holding the hand loops the massage sound, and each time the hand enters a
 * massagBarInc trigger the time bar grows. When the bar fills, the bar and the hand are hidden and
 * the pressure stones appear.
 */
using UnityEngine;

public class MassageHand2 : MonoBehaviour 
{
    public GameObject gesture;
    bool timeBarDec = false;
    public GameObject timeBar;
    public GameObject massageHand2;
    public GameObject pressureStones;
	void Start () 
    {
	}
	
	void Update () 
    {

    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            SoundManager.Instance.PlayMassageSound();
        }
        else
        {
            SoundManager.Instance.StopInGameLoop();
        }
    }
    public void OnFinishGesture()
    {
        gesture.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "massagBarInc")
        {
            // Each entry adds 0.03, so starting from 0 it is the 34th entry that pushes the value
            // past 0.999.
            timeBar.GetComponent<UIProgressBar>().value += 0.03f;
            if (timeBar.GetComponent<UIProgressBar>().value > 0.999f)
            {
                timeBar.GetComponent<UIProgressBar>().value = 0f;
                SoundManager.Instance.StopInGameLoop();
                EmitShineParticles.Instance.EmitTheParticles();
                timeBar.SetActive(false);
                pressureStones.SetActive(true);
                massageHand2.SetActive(false);
            }
        }
    }
}

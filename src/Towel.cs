/*
 * Runs a towel that is used twice, with toweling choosing the phase. In each phase, holding the
 * towel over waterDrops fades them out by 0.005 per physics step while the progress bar rises, and
 * the phase ends when the alpha drops below 0.0001. Phase 0 sets the treatment sequence to 3,
 * enables the wax strip button and shows next1. Phase 1 shows next3Buttons, starts their
 * TweenScale and hides the progress bar. Once toweling reaches 2, the towel no longer reacts.
 */
using UnityEngine;

public class Towel : MonoBehaviour
{
	bool isTowelCompleted = false;
    public GameObject next1;
    public GameObject towelButton;
    public GameObject waxStripButton;
    /// <summary>
    /// 0 for the first drying, 1 after it and 2 once both are done; only 0 and 1 have any effect.
    /// </summary>
    int toweling = 0;
    public GameObject towel2Button;
    public GameObject next3Buttons;
    public GameObject towelGesture;
    public UIProgressBar progressBar;
    bool pressedChecker = false;
	void Start()
    {	
	}
	void Update()
    {
	}
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            towelGesture.gameObject.SetActive(false);
            SoundManager.Instance.PlayTowelSound();
            pressedChecker = true;
        }
        else
        {
            pressedChecker = false;
            SoundManager.Instance.StopInGameLoop();
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (toweling == 0)
        {
            if (other.gameObject.tag == "waterDrops" && pressedChecker)
            {

                other.gameObject.GetComponent<UITexture>().alpha -= 0.005f;
                progressBar.value += 0.005f;
                // The threshold sits just above zero; from full alpha 1 at 0.005 per stay, about
                // 200 stays dry the drops.
                if (other.gameObject.GetComponent<UITexture>().alpha < 0.0001f)
                {
                    isTowelCompleted = true;
                    EmitShineParticles.Instance.EmitTheParticles();
                }
                if (isTowelCompleted)
                {
                    SoundManager.Instance.StopInGameLoop();

                    towelButton.GetComponent<UIButton>().isEnabled = false;
                    towelButton.GetComponent<TweenScale>().enabled = false;
                    waxStripButton.GetComponent<UIButton>().isEnabled = true;
                    waxStripButton.GetComponent<TweenScale>().enabled = true;
                    GameManager.Instance.treamentSequence = 3;
                    this.gameObject.SetActive(false);
                    isTowelCompleted = false;
                    // The next towel pass starts from x 0.33, unlike the 0.48 used after the
                    // second pass.
                    Vector3 pos = transform.position;
                    pos.x = 0.33f;
                    transform.position = pos;
                    next1.gameObject.SetActive(true);
                    // Set here, so the next trigger stay runs the phase 1 branch instead of this
                    // one.
                    toweling = 1;
                    progressBar.value = 0f;
                }
            }
        }

        else if (toweling == 1 )
        {
            if (other.gameObject.tag == "waterDrops" && pressedChecker)
            {
                other.gameObject.GetComponent<UITexture>().alpha -= 0.005f;
                progressBar.value += 0.005f;
                if (other.gameObject.GetComponent<UITexture>().alpha < 0.0001f)
                {
                    isTowelCompleted = true;
                    EmitShineParticles.Instance.EmitTheParticles();
                }
                if (isTowelCompleted)
                {   
                    SoundManager.Instance.StopInGameLoop();
                    towel2Button.GetComponent<UIButton>().isEnabled = false;
                    towel2Button.GetComponent<TweenScale>().enabled = false;
                    this.gameObject.SetActive(false);
                    isTowelCompleted = false;
                    Vector3 pos = transform.position;
                    pos.x = 0.48f;
                    transform.position = pos;
                    next3Buttons.gameObject.SetActive(true);
                    next3Buttons.GetComponent<TweenScale>().enabled = true;
                    toweling = 2;
                    progressBar.value = 0f;
                    // After the last pass the bar is reset and then hidden, and this script never
                    // shows it again.
                    progressBar.gameObject.SetActive(false);
                }
            }
        }


    }
}

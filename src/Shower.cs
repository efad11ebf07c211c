/*
 * Runs a shower that is used twice, with showering choosing the phase. In phase 0, holding the
 * shower over waterDrops fades them in while the dirt fades out, and soap under the water fades as
 * well. When the drops are full, OnShower1Finished runs a second later, hands over to the towel
 * and switches to phase 1. In phase 1 the shower rinses off the mudmask while the waterDrops fade
 * back in, and finishing enables the second towel button. Pressing drives the particles, sound and
 * water image, and releasing stops all three.
 */
using UnityEngine;

public class Shower : MonoBehaviour
{
    /// <summary>
    /// 0 for the first shower and 1 after OnShower1Finished; any other value makes OnTriggerStay do
    /// nothing.
    /// </summary>
    int showering = 0;
    bool isShowerCompleted = false;
    public GameObject dirt;
    public GameObject towelButton;
    public GameObject showerButton;
    public GameObject towel2Button;
    public GameObject shower2Button;
    public GameObject waterDrops;
    public ParticleEmitter showerParticles;
    public GameObject showerGesture;
    public UIProgressBar progressBar;
    bool pressedChecker = false;
    public GameObject waterImg;
    Vector2 initialPos;
    void Start()
    {
        showerParticles.emit = false;
        // Saved once so that OnShower1Finished can put the shower back where it started; only x
        // and y are kept.
        initialPos = new Vector2(this.transform.position.x,this.transform.position.y);
	}
	void Update()
    {
	}

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            showerParticles.emit = true;
            SoundManager.Instance.PlayShowerSound();            
            showerGesture.SetActive(false);
            pressedChecker = true;
            waterImg.SetActive(true);
        }
        else
        {
            showerParticles.emit = false;
            SoundManager.Instance.StopInGameLoop();
            pressedChecker = false;
            waterImg.SetActive(false);
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (showering == 0)
        {
            if (other.gameObject.tag == "waterDrops" && pressedChecker)
            {
                other.gameObject.GetComponent<UITexture>().alpha += 0.005f;
                dirt.gameObject.GetComponent<UITexture>().alpha -= 0.005f;
                progressBar.value += 0.005f;
                // Completion here needs an alpha strictly above 1, not above 0.999 as in the other
                // tools.
                if (other.gameObject.GetComponent<UITexture>().alpha > 1f)
                {
                    isShowerCompleted = true;
                    EmitShineParticles.Instance.EmitTheParticles();
                }
                if (isShowerCompleted)
                {                    
                    showerParticles.emit = false;
                    // OnShower1Finished is called by name after a one-second delay, so the string
                    // must match the method name.
                    Invoke("OnShower1Finished", 1f);
                }
            }

            if (other.gameObject.tag == "soap" && pressedChecker)
            {
                // Soap fades under the water along with the dirt, but it does not move the
                // progress bar.
                other.gameObject.GetComponent<UITexture>().alpha -= 0.005f;
                dirt.gameObject.GetComponent<UITexture>().alpha -= 0.005f;
            }
            
        }

        if (showering == 1)
        {
            if (other.gameObject.tag == "mudmask" && pressedChecker)
            {
                other.gameObject.GetComponent<UITexture>().alpha -= 0.005f;
                waterDrops.gameObject.GetComponent<UITexture>().alpha += 0.005f;
                progressBar.value += 0.005f;
                if (waterDrops.gameObject.GetComponent<UITexture>().alpha > 1f)
                {
                    isShowerCompleted = true;
                    EmitShineParticles.Instance.EmitTheParticles();
                }
                if (isShowerCompleted)
                {
                    SoundManager.Instance.StopInGameLoop();
                    towel2Button.GetComponent<UIButton>().isEnabled = true;
                    towel2Button.GetComponent<TweenScale>().enabled = true;
                    shower2Button.GetComponent<UIButton>().isEnabled = false;
                    shower2Button.GetComponent<TweenScale>().enabled = false;
                    waterImg.SetActive(false);
                    isShowerCompleted = false;
                    // The soap, mud mask and pimple tools use this same fixed x of 0.48 when they
                    // finish.
                    Vector3 pos = transform.position;
                    pos.x = 0.48f;
                    transform.position = pos;
                    this.gameObject.SetActive(false);
                    progressBar.value = 0f;
                }
            }
        }
    }
    void OnShower1Finished()
    {
        GameManager.Instance.treamentSequence = 2;
        SoundManager.Instance.StopInGameLoop();
        towelButton.GetComponent<UIButton>().isEnabled = true;
        towelButton.GetComponent<TweenScale>().enabled = true;
        showerButton.GetComponent<UIButton>().isEnabled = false;
        showerButton.GetComponent<TweenScale>().enabled = false;
        isShowerCompleted = false;
        Vector3 pos = transform.position;
        pos.x = 0.38f;
        pos.y = -0.18f;
        transform.position = pos;
        showering = 1;
        waterImg.SetActive(false);
        this.gameObject.SetActive(false);
        progressBar.value = 0f;
        // This overrides the position set just above; the saved Vector2 turns into a Vector3 whose
        // z is 0.
        transform.position = initialPos;
    }
}

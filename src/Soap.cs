/*
 * Runs the soap step. While the soap is held it gives off particles and plays the soap sound. Each
 * physics step over the soap object raises that object's alpha and the progress bar by 0.005. At
 * full alpha it sets the treatment sequence to 1, turns off the soap button, turns on the shower
 * button, resets the bar and hides itself at a fixed x.
 */
using UnityEngine;

public class Soap : MonoBehaviour
{
    bool isSoapCompleted = false;
    public GameObject soapButton;
    public GameObject showerButton;
    public ParticleEmitter soapParticles;
    public  GameObject soapGesture;
    public UIProgressBar progressBar;
    /// <summary>
    /// Set only while the soap is pressed, so passing over the soap target without a held press
    /// changes nothing.
    /// </summary>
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
            soapParticles.emit = true;
            SoundManager.Instance.PlaySoapSound();
            soapGesture.gameObject.SetActive(false);
            pressedChecker = true;
        }
        else
        {
            soapParticles.emit = false;
            SoundManager.Instance.StopInGameLoop();
            pressedChecker = false;
        }
    }
    void OnTriggerStay(Collider other)
    {
            if (other.gameObject.tag == "soap" && pressedChecker)
            {
                other.gameObject.GetComponent<UITexture>().alpha += 0.005f;
                progressBar.value += 0.005f;
                // At 0.005 per stay, a soap layer that starts at alpha 0 needs about 200 stays to
                // pass 0.999.
                if (other.gameObject.GetComponent<UITexture>().alpha > 0.999f)
                {
                    isSoapCompleted = true;
                    EmitShineParticles.Instance.EmitTheParticles();
                }
                if (isSoapCompleted)
                {
                    GameManager.Instance.treamentSequence = 1;
                    SoundManager.Instance.StopInGameLoop();	
                    soapButton.GetComponent<UIButton>().isEnabled = false;
                    soapButton.GetComponent<TweenScale>().enabled = false;
                    showerButton.GetComponent<UIButton>().isEnabled = true;
                    showerButton.GetComponent<TweenScale>().enabled = true;
                    this.gameObject.SetActive(false);
                    // The completion flag is cleared here, so a later pass after the object is
                    // reactivated starts from false.
                    isSoapCompleted = false;
                    progressBar.value = 0f;
                    Vector3 pos = transform.position;
                    pos.x = 0.48f;
                    transform.position = pos;
                }
            }
    }
}

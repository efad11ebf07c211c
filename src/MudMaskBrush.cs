/*
 * Applies the mud mask by brush. While the brush is held, each physics step it stays over a
 * mudmask object raises that object's alpha and the progress bar together. Once the mask is fully
 * shown, the treatment sequence is set to 1, the mud mask button is turned off and the shower
 * button on, and the brush hides itself at a fixed x.
 */
using UnityEngine;

public class MudMaskBrush : MonoBehaviour
{
    bool isMaskCompleted = false;
    public GameObject mudMaskButton;
    public GameObject shower1Button;
    public GameObject mudMaskGesture;
    public UIProgressBar progressBar;
    /// <summary>
    /// True only between press and release, so the brush paints nothing when it touches the mask
    /// without being held.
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
            mudMaskGesture.gameObject.SetActive(false);
            pressedChecker = true;
        }
        else
        {
            pressedChecker = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "mudmask" && pressedChecker)
        {
            // At 0.005 per stay, a mask that starts at alpha 0 needs about 200 stays to pass
            // 0.999.
            other.gameObject.GetComponent<UITexture>().alpha += 0.005f;
            progressBar.value += 0.005f;
            if (other.gameObject.GetComponent<UITexture>().alpha > 0.999f)
            {
                isMaskCompleted = true;
                EmitShineParticles.Instance.EmitTheParticles();
            }
            if (isMaskCompleted)
            {
                GameManager.Instance.treamentSequence = 1;
                mudMaskButton.GetComponent<UIButton>().isEnabled = false;
                mudMaskButton.GetComponent<TweenScale>().enabled = false;
                shower1Button.GetComponent<UIButton>().isEnabled = true;
                shower1Button.GetComponent<TweenScale>().enabled = true;
                this.gameObject.SetActive(false);
                isMaskCompleted = false;
                Vector3 pos = transform.position;
                pos.x = 0.48f;
                transform.position = pos;
                progressBar.value = 0f;
            }

        }

    }
}

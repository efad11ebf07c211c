/*
 * Runs the shining brush. While the brush is held it plays the mask sound. Each physics step over
 * a shiningmask object fades that mask in, fades the shining drop out and moves the progress bar
 * up by 0.005. When the mask's alpha passes 0.999, the brush, drop, mask and tainingMark are
 * hidden, nextButton2 appears and the mud mask button becomes usable.
 */
using UnityEngine;

public class ShiningBrush : MonoBehaviour
{
    public GameObject shiningDrop;
    public GameObject tainingMark;
    public GameObject nextButton2;
    public GameObject mudMaskButton;
    public GameObject shiningBrushGesture;
    bool brushPressedChecker = false;
    public UIProgressBar progressBar;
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
            shiningBrushGesture.gameObject.SetActive(false);
            SoundManager.Instance.PlayMaskSound();
            brushPressedChecker = true;
        }
        else
        {
            brushPressedChecker = false;
            // Releasing stops the looping sound, so it plays only while the brush is held down.
            SoundManager.Instance.StopInGameLoop();
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "shiningmask" && brushPressedChecker)
        {
            other.gameObject.GetComponent<UITexture>().alpha += 0.005f;
            shiningDrop.GetComponent<UITexture>().alpha -= 0.005f;
            progressBar.value += 0.005f;

            if (other.gameObject.GetComponent<UITexture>().alpha > 0.999f)
            {
                SoundManager.Instance.StopInGameLoop();
                EmitShineParticles.Instance.EmitTheParticles();
                this.gameObject.SetActive(false);
                shiningDrop.SetActive(false);
                other.gameObject.SetActive(false);
                tainingMark.SetActive(false);
                nextButton2.SetActive(true);
                progressBar.value = 0f;
                mudMaskButton.GetComponent<UIButton>().isEnabled = true;
                mudMaskButton.GetComponent<TweenScale>().enabled = true;
            }
        }
    }
}

/*
 * Runs the pimple step. Touching a pimple hides it, adds 0.2 to the progress bar and plays the pop
 * sound. After five pimples, Update ends the step and hands over to the shining button.
 */
using UnityEngine;

public class pimplePoper : MonoBehaviour
{
    int pimpleCount = 0;
    bool finishPimple = false;
    public GameObject pimplepoper;
    public GameObject shiningButton;
    public GameObject pimplePopperButton;
    public GameObject pimplePoperGesture;
    public UIProgressBar progressBar;
    void Start()
    {
	}
	
	void Update()
    {
        // Five pimples at 0.2 each fill the bar. The block runs on every frame in which this
        // component is active and the count is above 4.
        if (pimpleCount > 4)
        {
            GameManager.Instance.treamentSequence = 5;
            pimplePopperButton.GetComponent<UIButton>().isEnabled = false;
            pimplePopperButton.GetComponent<TweenScale>().enabled = false;
            shiningButton.GetComponent<UIButton>().isEnabled = true;
            shiningButton.GetComponent<TweenScale>().enabled = true;
            EmitShineParticles.Instance.EmitTheParticles();
            pimplepoper.SetActive(false);

            Vector3 pos = transform.position;
            pos.x = 0.48f;

            transform.position = pos;
            progressBar.value = 0f;
        }
	}
	public void OnPress()
    {
        pimplePoperGesture.gameObject.SetActive(false);
	}
    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "pimple")
        {
            // Alpha is set straight to 0, so the check below passes and each pimple is counted on
            // its first touch.
            other.gameObject.GetComponent<UITexture>().alpha = 0f;
            if (other.gameObject.GetComponent<UITexture>().alpha < 0.01f)
            {
                finishPimple = true;
                other.gameObject.SetActive(false);
            }
            if (finishPimple)
            {
                pimpleCount++;
                progressBar.value += 0.2f;
                SoundManager.Instance.PlaypopupSound();
                finishPimple = false;
            }
        }
           
    }
}

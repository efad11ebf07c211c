/*
 * Handles one wax strip. Dragging the strip onto a hair object snaps it there, and three seconds
 * later it plays its pull animation and sound, then drops and is destroyed. The strip count in
 * GameManager is shared by every strip, so the sixth pull resets the bar, enables the pimple
 * popper button and sets the count back to 0.
 */
using UnityEngine;

public class waxStrip : MonoBehaviour
{
    GameObject hair;
    public GameObject waxStripButton;
    public GameObject pimplpePoperButton;
    public UIProgressBar progressBar;
    public GameObject waxGesture;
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
            waxGesture.gameObject.SetActive(false);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        
        // There are six hair tags, each taking one strip, and 0.166 per strip puts six strips at
        // 0.996.
        if(other.gameObject.tag == "hair1" || other.gameObject.tag == "hair2" || other.gameObject.tag == "hair3" || other.gameObject.tag == "hair4" || other.gameObject.tag == "hair5" || other.gameObject.tag == "hair6")
        {
            TweenPosition.Begin(this.gameObject, 1, other.transform.position, true);
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            this.gameObject.GetComponent<UIDragObject>().enabled = false;
            hair = other.gameObject;
            // The timing runs as a 1 s tween to the hair, the pull at 3 s, the drop 1.2 s after
            // the pull, and then the strip is destroyed 2 s after dropping.
            Invoke("PullWaxStrip", 3f);
            waxStripButton.GetComponent<UIButton>().isEnabled = false;
            waxStripButton.GetComponent<TweenScale>().enabled = false;
            progressBar.value += 0.166f;
    
        }

    }
    void PullWaxStrip()
    {
        this.gameObject.GetComponent<UI2DSpriteAnimation>().Play();
        SoundManager.Instance.PlayWaxingSound();
        Invoke("DropWaxStrip", 1.2f);
        GameManager.Instance.countWaxStrip++;
        // The count goes above 5 on the sixth pull.
        if(GameManager.Instance.countWaxStrip > 5)
        {
            progressBar.value = 0f;
            pimplpePoperButton.GetComponent<UIButton>().isEnabled = true;
            pimplpePoperButton.GetComponent<TweenScale>().enabled = true;
            GameManager.Instance.countWaxStrip = 0;
        }
    }
    void DropWaxStrip()
    {
        if (hair != null)
        {
            Destroy(hair);
        }
        // Gravity lets the strip fall once it has been pulled.
        this.gameObject.GetComponent<Rigidbody>().useGravity = true;
        SoundManager.Instance.StopInGameLoop();
        Destroy(this.gameObject,2f);
        
    }
}

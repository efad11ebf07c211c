/*
 * Dispenses the shining drop. The shining tube is dragged onto a shiningtube target, where it is
 * snapped into place and locked. While it overlaps the shiningdrop object, the drop fills in. A
 * full drop turns off the shining button and swaps the tube for the shining brush.
 */
using UnityEngine;

public class ShiningDrop : MonoBehaviour
{
    public GameObject shiningTube;
    public GameObject shiningBrush;
    public GameObject shiningDropMovement;
    public GameObject shiningTubeGesture;
    public GameObject shiningButton;
	void Start()
    {
	}
	
	void Update()
    {		
	}
	public void OnPress()
    {	
        shiningTubeGesture.gameObject.SetActive(false);
	}
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "shiningtube")
        {
            shiningTube.GetComponent<UIDragObject>().enabled = false;
            // Tweens the tube over one second to the target's world-space position; dragging and
            // both colliders are then switched off so the tube stays where it lands.
            TweenPosition.Begin(shiningTube.gameObject, 1, other.transform.position, true);
            shiningTube.GetComponent<BoxCollider>().enabled = false;
            shiningDropMovement.GetComponent<BoxCollider>().enabled = false;
        }

        if (other.gameObject.tag == "shiningdrop")
        {
            other.gameObject.GetComponent<UITexture>().alpha += 0.007f;
            if (other.gameObject.GetComponent<UITexture>().alpha > 0.999f)
            {
                shiningButton.GetComponent<UIButton>().isEnabled = false;
                shiningButton.GetComponent<TweenScale>().enabled = false;
                shiningBrush.SetActive(true);
                shiningTube.SetActive(false);
            }
        }
    }
}

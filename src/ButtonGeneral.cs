/*
 * Gives press feedback for a button that receives IInteragable calls, as ClickManager sends them.
 * Pressing shrinks and darkens every leaf child (a Transform with no children), and releasing or
 * leaving the area undoes it. The mPressed flag makes press and restore each happen once per
 * press, since BtPressing arrives every frame while held, and only BtReleased invokes mOnClick.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider2D))]
public class ButtonGeneral : MonoBehaviour, IInteragable {
	
	// Inherit Behavious
	public bool mScaleDown;
	public bool mDecreaseIntensity;
	private BoxCollider2D mBoxCollider;
    private bool mPressed = false;
    
	//To invoke an action whether is pressed
	public UnityEvent mOnClick;

	private float mPercentScale = 1;
	private float mPercentIntensity = 1;
	/// <summary>
	/// Start multiplies the collider size by this, so a 2 by 1 collider becomes 2.2 by 1.1 and the
	/// hit area exceeds the visuals.
	/// </summary>
	private float mPercentExceedCollider = 1.1f;
	private Color mTextColor;

	
	/* Setups the inspector customizations for this button */
	void Start ()  
	{
        mBoxCollider = GetComponent<BoxCollider2D>();
        mBoxCollider.size *= mPercentExceedCollider;

        if (mScaleDown) {
			mPercentScale = .95f;
		}
		if (mDecreaseIntensity) {
			mPercentIntensity = .4f;
		}
		if (GetComponentInChildren<Text>()) {
			// Only the first Text found is stored, and its color is what every Text leaf is
			// darkened from and restored to.
			mTextColor = GetComponentInChildren<Text> ().color;
		}
	}


	/* Interface methods implemented - basically scale down the object */
	public void BtPressed() 
	{
		if ( !mPressed ){

			foreach (Transform button in GetComponentsInChildren<Transform>()) {
				if (button.gameObject.transform.childCount == 0) {
					// With mScaleDown, scale 1 becomes 0.95 here and the release divides back to
					// 1; without it the factor stays 1.
					button.localScale = button.localScale * mPercentScale;
					if (button.GetComponent<Image>()) {
						// Images get a flat gray, 0.4 with mDecreaseIntensity, regardless of their
						// own color, and alpha becomes 1.
						button.GetComponent<Image>().color = new Color( 1*mPercentIntensity, 1*mPercentIntensity, 1*mPercentIntensity );
					} else if (button.GetComponent<Text>()) {
						button.GetComponent<Text>().color = new Color( mTextColor.r*mPercentIntensity, mTextColor.g*mPercentIntensity, mTextColor.b*mPercentIntensity );
					}
				}
			}
			mPressed = true;
		}
	}

    /* Interface methods implemented - keep button object scaled  */
    public void BtPressing() 
	{
		if ( !mPressed ){

			foreach (Transform button in GetComponentsInChildren<Transform>()) {
				if (button.gameObject.transform.childCount == 0) {
					button.localScale = button.localScale * mPercentScale;
					if (button.GetComponent<Image>()) {
						button.GetComponent<Image>().color = new Color( 1*mPercentIntensity, 1*mPercentIntensity, 1*mPercentIntensity );
					} else if (button.GetComponent<Text>()) {
						button.GetComponent<Text>().color = new Color( mTextColor.r*mPercentIntensity, mTextColor.g*mPercentIntensity, mTextColor.b*mPercentIntensity );
					}
				}
			}
			mPressed = true;
		}
    }

    /* Interface methods implemented - scale up button and trigger event  */
    public void BtReleased() 
	{
		if (mPressed ){

            foreach (Transform button in GetComponentsInChildren<Transform>()) {
				if (button.gameObject.transform.childCount == 0) {
					button.localScale = button.localScale / mPercentScale;
					if (button.GetComponent<Image>()) {
						// Restores plain white, not the image's earlier color.
						button.GetComponent<Image>().color = Color.white;
					} else if (button.GetComponent<Text>()) {
						button.GetComponent<Text>().color = mTextColor;
					}
				}
			}
			mPressed = false;
			// The event fires after the visuals are restored, and only when the button was in the
			// pressed state.
			mOnClick.Invoke();
        }
    }

    /* Interface methods implemented - scale up and leave button */
    public void BtOutArea() 
	{
		if (mPressed ){
			
			foreach (Transform button in GetComponentsInChildren<Transform>()) {
				if (button.gameObject.transform.childCount == 0) {
					button.localScale = button.localScale / mPercentScale;
					if (button.GetComponent<Image>()) {
						button.GetComponent<Image>().color = Color.white;
					} else if (button.GetComponent<Text>()) {
						button.GetComponent<Text>().color = mTextColor;
					}
				}
			}
			// No event here, and a later BtPressing over the button presses it again because
			// mPressed is false.
			mPressed = false;
        }
    }
}

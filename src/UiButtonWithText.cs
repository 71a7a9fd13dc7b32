/*
 * Keeps a Button's label and look in step with its interactable state. setInteractable always sets
 * the Button's flag. When all three sprite fields are assigned, it also swaps the sprite, and with
 * notInteractableText assigned it shows that text in place of buttonText.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class UiButtonWithText : MonoBehaviour {

	public Text buttonText;
	public Text notInteractableText;
	private Button thisBtn;

	[Header("Graphics")]
	public Image thisGraphic;
	public Sprite isInteractableGraphic;
	public Sprite notInteractableGraphic; 


	void Awake(){
		thisBtn = GetComponent<Button> ();
	}

	public void setText(string title){
		buttonText.text = title;
	}

	public void setInteractable(bool x){
		thisBtn.interactable = x;
		// If any of the three graphic fields is empty, only the Button's flag changes.
		if(isInteractableGraphic != null && notInteractableGraphic != null && thisGraphic != null){
			if(x){
				thisGraphic.sprite = isInteractableGraphic;
				if(notInteractableText != null){
					notInteractableText.gameObject.SetActive(false);
					buttonText.gameObject.SetActive(true);
				}

			}
			else{
				thisGraphic.sprite = notInteractableGraphic;
				if(notInteractableText != null){
					notInteractableText.gameObject.SetActive(true);
					// Copying the label here carries a title set earlier through setText over to
					// the disabled text.
					notInteractableText.text = buttonText.text;
					buttonText.gameObject.SetActive (false);
				}
			}
		}
	}



}

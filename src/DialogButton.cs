/*
 * Sizes a dialog button's sliced background to fit its label text. Awake finds the "Label" and
 * "Background" children and throws when either component is missing.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour {
	private UILabel label;
	private UISlicedSprite background;
	
	/* ------------------
	 * Setup
	 * ------------------ */
	void Awake(){
		label = transform.Find("Label").GetComponent<UILabel>();
		background = transform.Find("Background").GetComponent<UISlicedSprite>();
		
		if(label==null || background==null){
			throw new UnityException("Missing required elements");
		}
	}
	
	
	/* ------------------
	 * Listing
	 * ------------------ */
	public void SetText(string text){
		label.text = text;
		
		// The width is the printed text width times the label's x scale plus 70, and never less
		// than 191. For example, text 300 wide at scale 0.5 gives 220.
		background.transform.localScale = new Vector3( Mathf.Max(191f,label.font.CalculatePrintedSize(text, label.supportEncoding,label.symbolStyle).x * label.transform.localScale.x+70),background.transform.localScale.y,1);
	}
}

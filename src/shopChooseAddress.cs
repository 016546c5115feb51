/*
 * Lets the player pick an address for a shop purchase by borrowing the diary's address selection
 * mode. A click on this object, when available, turns on the closeAll layer and gives the diary
 * two callbacks. Hovering a keyword previews its text. Choosing one hides the diary and passes the
 * keyword to the buy button.
 */
using UnityEngine;

[System.Serializable]
public class shopChooseAddress : MonoBehaviour {
	public bool available;

	public void keywordCallbak(keywordInterface kw){
		if(!kw)return;

		main.getObject("closeAll").SetActive(false);
		((TMPro.TextMeshPro)main.getObject("shopPopUpAddress").GetComponent(typeof(TMPro.TextMeshPro))).text = kw.text;
		main.getObject("shopPreBuy").SetActive(true);
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();

		((popUpBuyButton)main.getObject("shopPopUpBuy").GetComponent(typeof(popUpBuyButton))).setAddress(kw);
	}

	public void keywordCallbakHover(keywordInterface kw){
		if(!kw)((TMPro.TextMeshPro)main.getObject("shopPopUpAddress").GetComponent(typeof(TMPro.TextMeshPro))).text = "";
		else ((TMPro.TextMeshPro)main.getObject("shopPopUpAddress").GetComponent(typeof(TMPro.TextMeshPro))).text = kw.text;
	}

	public void OnMouseOver(){
		if(Input.GetMouseButtonUp(0)){
			// When available is false, the click only plays the invalid-click sound, so selection
			// mode never starts.
			if(!available){
				main.playSoundFromResources("ClickInvalido");
				return;
			}

			main.getObject("closeAll").SetActive(true);
			((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).setAddressSelectionMode(keywordCallbak,keywordCallbakHover);
		}
	}
}

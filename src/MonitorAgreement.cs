/*
 * Pages a four-page agreement text on a monitor, switching the text body and the navigation,
 * checkbox and OK controls for the current page. Update runs a one-time setup on its first frame:
 * it fills the checkbox label and calls loadText. The arrow buttons call nextPage and prevPage,
 * which keep the page within 1 to 4 and redraw through loadText. On page 4 the text depends on the
 * checkbox: a ticked box reads the key with a "long" suffix.
 */
using UnityEngine;

[System.Serializable]
public class MonitorAgreement : MonoBehaviour
{	
	/// <summary>
	/// The page number, kept between 1 and 4 by the guards in nextPage and prevPage, is also the
	/// suffix of the string key; page 2, for example, reads "agreement2".
	/// </summary>
	private int currentPage=1;
	
	public  virtual void Start (){}
	
	private bool ownStart = false;
	public  virtual void Update (){
		
		// Setup runs on the first Update frame rather than in Start, and the flag keeps it to a
		// single run.
		if(ownStart==false){
			((TMPro.TextMeshPro)main.getObject("MonitorAgreementAceptText").GetComponent(typeof(TMPro.TextMeshPro))).text = ((string)main.@object.getString("monitor", "agreementAcept"));
			ownStart = true;
			
			loadText();
		}
	}
	
	public  virtual void nextPage(){
		if(currentPage==4)
			return;
		
		main.@object.playSound("clickSound");
		currentPage++;
		
		loadText();
	}
	
	public virtual void prevPage(){
		if(currentPage==1)
			return;
		
		main.@object.playSound("clickSound");
		currentPage--;
		
		loadText();
	}
	
	public  virtual void loadText(){
		
		((MonitorAgreementButton)main.getObject("MonitorAgreementNext").GetComponent(typeof(MonitorAgreementButton))).setActive();
		((MonitorAgreementButton)main.getObject("MonitorAgreementPrev").GetComponent(typeof(MonitorAgreementButton))).setActive();
		
		// Both arrows are reset to active and all last-page controls are hidden first, so only the
		// page-4 branch turns them back on and only one arrow is disabled at each end.
		main.getObject("MonitorAgreementAcept").SetActive(false);
		main.getObject("MonitorAgreementAceptText").SetActive(false);
		main.getObject("MonitorAgreementAceptLongText").SetActive(false);
		main.getObject("MonitorAgreementOk").SetActive(false);
		
		if(currentPage==4){
			main.getObject("MonitorAgreementAcept").SetActive(true);
			((MonitorAgreementButton)main.getObject("MonitorAgreementNext").GetComponent(typeof(MonitorAgreementButton))).setInactive();
			
			main.getObject("MonitorAgreementAceptText").SetActive(true);
			
			main.getObject("MonitorAgreementOk").SetActive(true);
		}
		else if(currentPage==1)
			((MonitorAgreementButton)main.getObject("MonitorAgreementPrev").GetComponent(typeof(MonitorAgreementButton))).setInactive();
			
			
		
		if(currentPage==4 && ((MonitorCheckbox)main.getObject("MonitorAgreementAcept").GetComponent(typeof(MonitorCheckbox))).isActive)
			((TMPro.TextMeshPro)main.getObject("MonitorAgreementText").GetComponent(typeof(TMPro.TextMeshPro))).text = ((string)main.@object.getString("monitor", ("agreement"+currentPage)+"long"));
		else
			((TMPro.TextMeshPro)main.getObject("MonitorAgreementText").GetComponent(typeof(TMPro.TextMeshPro))).text = ((string)main.@object.getString("monitor", ("agreement"+currentPage)));
			
		
	}
	
	public  virtual void Main (){}
}

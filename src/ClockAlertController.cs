using UnityEngine;


[System.Serializable]
public class ClockAlertController : MonoBehaviour {
	string status = "one";


	public Sprite[]  hours;
	float start10;
	float start25;
	float start40;
	
	
	// Use this for initialization
	public virtual void Start () {
		regenerate();
	}

	public virtual void  regenerate (){
		start10     = (main.day+1)*main.dayConstant + 8 * main.hourConstant + 15 * main.minConstant -3;
		start25     = (main.day+1)*main.dayConstant + 8 * main.hourConstant + 30 * main.minConstant -3;
		start40     = (main.day+1)*main.dayConstant + 8 * main.hourConstant + 45 * main.minConstant -3;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if(main.endingGame) return ;
		if(main.hour == 8 || (main.hour == 9 && main.@object.mustEndDay())) {
			if(main.hour == 9) ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = hours[12];
			else {
				// Minute 37 gives index 7; minutes 0 to 59 map to 0 to 11, and hour 9 uses index
				// 12, so hours needs at least 13 sprites.
				int valHour = main.minutes / 5;
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = hours[valHour];
			}
		}
		else ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = null;
			
		
	}
	
	void  Main (){}
}

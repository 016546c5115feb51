/*
 * Tracks the fridge's stock of seven foods, runs timed food purchases and rolls a daily discount
 * offer. Stock lives in per-food clickFood components found through main.getObject. setData and
 * collectData move that stock, the offer state and the flags into and out of a save Hashtable. A
 * purchase starts in setBuyingInMaket or setBuyingFromSave, which darken the screen, mute the
 * audio and set a delivery time. Update then waits for that game time, for the door to close and
 * for one real second before it runs the bought food's events and books the cost at the bank; it
 * also calls setOffer once per day from hour 9.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

[System.Serializable]
public class FridgeController : MonoBehaviour
{
	/// <summary>
	/// Filled from food.json in Start; Start reads lowercase keys such as "fruit", each with a
	/// "price" entry, and getFoodEvents and eatFood read an "events" entry under the type they are
	/// given.
	/// </summary>
	private Hashtable foodData;
    public bool isBuying = false;
    private float buyingStart;
    /// <summary>
    /// Absolute game time, compared against main.time, at which the current purchase is delivered;
    /// getBuyingData saves it.
    /// </summary>
    public float isBuyingTo = 0f;

    /// <summary>
    /// Event list handed to events.processEvents on delivery; cost is booked as the quantity of the
    /// bank movement at the same moment.
    /// </summary>
    private Array food;
    private float cost;

    /// <summary>
    /// When true, delivery takes one twelfth of main.hourConstant instead of a whole one; it is
    /// saved under "fastBuy".
    /// </summary>
    private bool fastBuy = false;

    /// <summary>
    /// Set from setBuyingInMaket's int flag; together with tutorialShown it decides whether a
    /// delivery opens the fridge as a tutorial.
    /// </summary>
    private bool isBuyingSolidFood = false;
    /// <summary>
    /// Real seconds counted once the delivery time has passed and the door is closed; delivery
    /// fires when it reaches 1.
    /// </summary>
    private float waitCloseDoor;

    /// <summary>
    /// showFridgeDoor and waitCloseFridge drive a two-step sequence from Update: open the fridge,
    /// then close it after 2 unscaled seconds.
    /// </summary>
    private bool showFridgeDoor = false;

    public static int vecesComido;
    public static float ultimaVez;

    private float waitCloseFridgeTime = 0f;
    private bool waitCloseFridge = false;

    /// <summary>
    /// Day of the last offer roll; Update rolls a new offer whenever main.day differs from it.
    /// </summary>
    private int lastDayOffer;
    /// <summary>
    /// Current offer as "market_food_offerType", for example "1_0_50" for a 50 offer on pizza; it
    /// stays empty until setOffer runs.
    /// </summary>
    private string offer = "";
    private bool tutorialShown = false;
    /// <summary>
    /// "type_market" of the last roll, for example "2_0", so setOffer never repeats the same kind
    /// of offer at the same store twice in a row.
    /// </summary>
    private string lastOffer = "";

	public bool getFastBuy(){
		return fastBuy;
	}

	/// <summary>
	/// No method here sets the flag back to false, and setData only copies it when the saved value
	/// is truthy.
	/// </summary>
	public void setFastBuy(){
		fastBuy = true;
	}

	public float getBuyingTo(){
		return isBuyingTo;
	}

	public bool isFastBuy(){
		return fastBuy;
	}

	/// <summary>
	/// Every counter is zeroed first, so foods that are missing or falsy in d end at 0 instead of
	/// keeping their previous value. The keys are capitalised ("Chinese", "Coffee") and match
	/// collectData.
	/// </summary>
	public void setData(Hashtable d){
		main.getObject("fridgeContentChinese").GetComponent<clickFood>().setQ(0);
		main.getObject("fridgeContentFruit").GetComponent<clickFood>().setQ(0);
		main.getObject("fridgeContentHotdog").GetComponent<clickFood>().setQ(0);
		main.getObject("fridgeContentPizza").GetComponent<clickFood>().setQ(0);
        main.getObject("fridgeContentChicken").GetComponent<clickFood>().setQ(0);
        main.getObject("fridgeContentYogurt").GetComponent<clickFood>().setQ(0);
        main.getObject("coffeeMaker").GetComponent<clickFood>().setQ(0);

		if(RuntimeServices.ToBool(d["Chinese"])){
			main.getObject("fridgeContentChinese").GetComponent<clickFood>().setQ(Convert.ToInt32(d["Chinese"]));
		}
		if(RuntimeServices.ToBool(d["Fruit"])){
			main.getObject("fridgeContentFruit").GetComponent<clickFood>().setQ(Convert.ToInt32(d["Fruit"]));
		}
		if(RuntimeServices.ToBool(d["Hotdog"])){
			main.getObject("fridgeContentHotdog").GetComponent<clickFood>().setQ(Convert.ToInt32(d["Hotdog"]));
		}
		if(RuntimeServices.ToBool(d["Pizza"])){
			main.getObject("fridgeContentPizza").GetComponent<clickFood>().setQ(Convert.ToInt32(d["Pizza"]));
		}
        if (RuntimeServices.ToBool(d["Chicken"]))
        {
            main.getObject("fridgeContentChicken").GetComponent<clickFood>().setQ(Convert.ToInt32(d["Chicken"]));
        }
        if (RuntimeServices.ToBool(d["Yogurt"]))
        {
            main.getObject("fridgeContentYogurt").GetComponent<clickFood>().setQ(Convert.ToInt32(d["Yogurt"]));
        }
        if (RuntimeServices.ToBool(d["Coffee"]))
        {
            main.getObject("coffeeMaker").GetComponent<clickFood>().setQ(Convert.ToInt32(d["Coffee"]));
        }

        // lastDayOffer keeps its current value when the entry is missing or zero.
        if (RuntimeServices.ToBool(d["lastDayOffer"])) lastDayOffer = Convert.ToInt32(d["lastDayOffer"]);
        tutorialShown = Convert.ToBoolean(d["tutorialShown"]);
        // The as-cast yields null when the entry is missing; setOffer's comparison against a null
        // lastOffer never matches, so its first roll is accepted.
        lastOffer = d["lastOffer"] as string;

    	if(RuntimeServices.ToBool(d["fastBuy"])){
            fastBuy = Convert.ToBoolean(d["fastBuy"]);
        }

        // The saved offer is split on '_' into market, food index and offer type; for example,
        // "0_3_2x1" puts a 2x1 badge on yogurts.
        if(RuntimeServices.ToBool(d["offer"])){
            string o = d["offer"] as string;
            if(o=="")return;
            string[] empty = o.Split("_"[0]);
             _setOffer(int.Parse(empty[0]),int.Parse(empty[1]),empty[2]);
        }
	}

	/// <summary>
	/// Mirror of setData, with the same keys, so the Hashtable it returns can be fed straight back
	/// into setData.
	/// </summary>
	public Hashtable collectData(){
		Hashtable data = new Hashtable();
		data["Chinese"]=main.getObject("fridgeContentChinese").GetComponent<clickFood>().currentQ;
		data["Fruit"]=main.getObject("fridgeContentFruit").GetComponent<clickFood>().currentQ;	
		data["Hotdog"]=main.getObject("fridgeContentHotdog").GetComponent<clickFood>().currentQ;
		data["Pizza"]=main.getObject("fridgeContentPizza").GetComponent<clickFood>().currentQ;	
        data["Chicken"] = main.getObject("fridgeContentChicken").GetComponent<clickFood>().currentQ;
        data["Yogurt"] = main.getObject("fridgeContentYogurt").GetComponent<clickFood>().currentQ;
        data["Coffee"] = main.getObject("coffeeMaker").GetComponent<clickFood>().currentQ;
        data["lastDayOffer"] = lastDayOffer;

        data["lastOffer"] = lastOffer;
        data["offer"] = offer;
        data["tutorialShown"] = tutorialShown;

    	data["fastBuy"] = fastBuy;

		return data;
	}

	/// <summary>
	/// Looks up foodData with type exactly as given, so callers must use food.json's key spelling.
	/// </summary>
	public Array getFoodEvents(string type){
		return (foodData[type] as Hashtable)["events"] as Array;
	}

	/// <summary>
	/// Plays the eating sound and runs the food's "events" list against the "empty" story; stock is
	/// not changed here (see removeFood).
	/// </summary>
	public void eatFood(string type){
		Array events = (foodData[type] as Hashtable)["events"] as Array;
		main.@object.playSound("comidaSound");
		storyController currentStory = main.@object.getStory("empty");
		main.@object.events.processEvents(events,currentStory);
	}

	/// <summary>
	/// "Coffee" is kept on coffeeMaker; every other type maps to "fridgeContent"+type, for example
	/// "Pizza" to fridgeContentPizza. Removal is clickFood.addFood with a negated count.
	/// </summary>
	public void removeFood(string type,int q){
		GameObject currentType;
		if(type=="Coffee")currentType = main.getObject("coffeeMaker"); else currentType = main.getObject("fridgeContent"+type);
		Debug.Log("fridgeContent"+type);
        currentType.GetComponent<clickFood>().addFood(-q);
	}

	/// <summary>
	/// price is not read; ordering Chinese food also calls the neighbour controller's check(15,
	/// true) before the stock is raised.
	/// </summary>
	public void addFood(string type,int q, float price){
        GameObject currentType;
        if (type == "Coffee") currentType = main.getObject("coffeeMaker"); else currentType = main.getObject("fridgeContent" + type);
        if (type == "Chinese") main.getObject("NeighbourController").GetComponent<NeighbourController>().check(15, true);
        currentType.GetComponent<clickFood>().addFood(q);
	}

	/// <summary>
	/// eatFood and getFoodEvents depend on the foodData that is loaded here.
	/// </summary>
	public void Start(){
        GameObject element = main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton");
		for(int i=0;i<main.getObject("fridgeContent").transform.childCount;i++){
			GameObject el = main.getObject(main.getObject("fridgeContent").transform.GetChild(i).name);
		}
		main.getObject("fridgeContent").SetActive(false);
		foodData = JSONUtils.ParseJSON(main.getResourceFile("food.json"));

        // Price labels read lowercase keys and append "$", so a price of 12 shows as "12$".
        main.getObject("fridgeOrderFruits").transform.Find("fridgeOrderFoodOrderTotal").GetComponent<TMPro.TextMeshPro>().text = (foodData["fruit"] as Hashtable)["price"]+"$";
        main.getObject("fridgeOrderYogurts").transform.Find("fridgeOrderFoodOrderTotal").GetComponent<TMPro.TextMeshPro>().text = (foodData["yogurt"] as Hashtable)["price"]+"$";
        main.getObject("fridgeOrderChicken").transform.Find("fridgeOrderFoodOrderTotal").GetComponent<TMPro.TextMeshPro>().text = (foodData["chicken"] as Hashtable)["price"]+"$";
        main.getObject("fridgeOrderCoffee").transform.Find("fridgeOrderFoodOrderTotal").GetComponent<TMPro.TextMeshPro>().text = (foodData["coffee"] as Hashtable)["price"]+"$";
        main.getObject("fridgeOrderPizza").transform.Find("fridgeOrderFoodOrderTotal").GetComponent<TMPro.TextMeshPro>().text = (foodData["pizza"] as Hashtable)["price"]+"$";
        main.getObject("fridgeOrderHotDog").transform.Find("fridgeOrderFoodOrderTotal").GetComponent<TMPro.TextMeshPro>().text = (foodData["hotdog"] as Hashtable)["price"]+"$";
        main.getObject("fridgeOrderChinese").transform.Find("fridgeOrderFoodOrderTotal").GetComponent<TMPro.TextMeshPro>().text = (foodData["chinese"] as Hashtable)["price"]+"$";

        // All seven offer badges start empty; setData or setOffer fills one of them later.
        main.getObject("fridgeOrderFruits/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderYogurts/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderChicken/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderCoffee/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderPizza/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderHotDog/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderChinese/offerContainer").GetComponent<offerInterface>().setOffer("");

        GameObject contador = main.getObject("fridgeContent");
        for(int i=0;i<contador.transform.childCount;i++){
            GameObject child = contador.transform.GetChild(i).gameObject;
            main.getObject(child.name);
        }

        main.getObject("fridgeOrderFoodFastfood").SetActive(false);
        main.getObject("fridgeOrderFoodFastfoodTutorial").SetActive(false);
        main.getObject("fridgeOrderFoodMarket").SetActive(false);
        main.getObject("fridgeBlock").SetActive(false);
	}

    /// <summary>
    /// Snapshot of a purchase in progress. isBuyingTo is an absolute game time, so
    /// setBuyingFromSave restores it without working out the delay again.
    /// </summary>
    public Hashtable getBuyingData()
    {
        Hashtable d = new Hashtable();
        d["food"]=food;
        d["cost"]=cost;
        d["isBuyingTo"] = isBuyingTo;
        return d;
    }

    /// <summary>
    /// Applies the same muting and blackout as setBuyingInMaket, and also starts timeSound and
    /// moves the background right. isBuyingSolidFood is not part of the saved data, so it keeps the
    /// field's current value, which is false on a new instance.
    /// </summary>
    public void setBuyingFromSave(Hashtable data)
    {
        //Background controller
        main.getObject("music").GetComponent<MusicController>().fadeOut();
        main.getObject("fondo1Sound").GetComponent<AudioController>().addModify("fullDown");
        main.getObject("sounds").GetComponent<AudioController>().addModify("fullDown");
        main.getObject("fondo2Sound").GetComponent<AudioController>().addModify("fullDown");
        main.getObject("neveraSound").GetComponent<AudioController>().addModify("fullDown");
        main.getObject("timeSound").GetComponent<AudioSource>().Play();
        main.getObject("timeSound").GetComponent<AudioController>().addModify("up");
        main.getObject("blackScreen").GetComponent<blackScreenInterface>().toBlack("buy");
        Vector3 position = main.getObject("blackScreen").transform.position;
        position.y = 0;
        main.getObject("blackScreen").transform.position = position;
        Debug.Log("Cursor.lockState=CursorLockMode.Locked");
        Cursor.lockState = CursorLockMode.Locked;

        food = data["food"] as Array;
        cost = Convert.ToSingle(data["cost"]);
        isBuyingTo = Convert.ToSingle(data["isBuyingTo"]);

        main mc = GameObject.Find("MainCamera").GetComponent<main>();
        mc.moveBackground("right");

        main.getObject("bedOptions").SetActive(false);
        main.getObject("mouse").SetActive(false);
        Debug.Log("Cursor.lockState=CursorLockMode.Locked");
        Cursor.lockState = CursorLockMode.Locked;
        waitCloseDoor = 0;
        // Setting isBuying last switches Update into its waiting state only after all the purchase
        // data is in place.
        isBuying = true;
    }

	/// <summary>
	/// Any positive _isBuyingSolidFood marks solid food. Delay example: with main.time 100 and
	/// hourConstant 60, isBuyingTo is 160, or 105 with fastBuy.
	/// </summary>
	public void setBuyingInMaket(Array food,float cost,int _isBuyingSolidFood){
		//Background controller
		main.getObject("music").GetComponent<MusicController>().fadeOut();
		main.getObject("fondo1Sound").GetComponent<AudioController>().addModify("fullDown");
		main.getObject("sounds").GetComponent<AudioController>().addModify("fullDown");
		main.getObject("fondo2Sound").GetComponent<AudioController>().addModify("fullDown");
        main.getObject("neveraSound").GetComponent<AudioController>().addModify("fullDown");
        main.getObject("blackScreen").GetComponent<blackScreenInterface>().toBlack("buy");
		// The black screen is moved to x=0 and then to y=0; the position is read again before each
		// assignment, so each step keeps the other axis.
		Vector3 position = main.getObject("blackScreen").transform.position;
		position.x = 0;
		main.getObject("blackScreen").transform.position = position;
		position = main.getObject("blackScreen").transform.position;
		position.y = 0;
		main.getObject("blackScreen").transform.position = position;


		isBuyingSolidFood = false;
        if(_isBuyingSolidFood>0)isBuyingSolidFood=true;
		this.food = food;
		this.cost = cost;
		isBuying = true;
        if(fastBuy)isBuyingTo = main.time+main.hourConstant*0.0833333333f;
        else isBuyingTo = main.time+main.hourConstant*1;
		main.getObject("bedOptions").SetActive(false);
		main.getObject("mouse").SetActive(false);
		Cursor.lockState = CursorLockMode.Locked;
		waitCloseDoor = 0;
	}

	public void Update(){
        // In debug configuration the "b" key forces a new offer roll.
        if(RuntimeServices.ToBool(main.genericConfig["debug"])){
            if(Input.GetKeyDown("b")){
                setOffer();
            }
        }
		// setOffer sets lastDayOffer to today, so this fires once per day: on day 4 nothing
		// happens before hour 9, one roll happens at 9, and none after.
		if(lastDayOffer!=main.day && main.hour>=9){
            setOffer();
        }

        if (showFridgeDoor) showFridgeDoorFn();
        if (waitCloseFridge) waitCloseFridgeFn();

		if(isBuying){
			if(isBuyingTo<=main.time){
                // This return leaves Update entirely while the door is open, so waitCloseDoor only
                // counts with the door closed.
                if(main.getObject("openDoor").activeInHierarchy)return;
				waitCloseDoor+=main.@object.getUnscaledDelta();
				// The one-second wait uses unscaled delta, so it does not depend on the time
				// scale.
				if(waitCloseDoor>=1){
					isBuying = false;
					storyController currentStory = main.@object.getStory("empty");
					main.@object.events.processEvents(food,currentStory);
					main.getObject("door").GetComponent<doorController>().dismissDoorWork();
					main.getObject("Bank").GetComponent<BankController>().addMoneyMovement(new Hashtable {
						{"concept","misc2_supermarketMoneyEntry~"},{"date",main.day},{"quantity",cost}});
                    main.getObject("music").GetComponent<MusicController>().fadeIn();
                    main.getObject("fondo1Sound").GetComponent<AudioController>().addModify("up");
                    main.getObject("fondo2Sound").GetComponent<AudioController>().addModify("up");
                    main.getObject("sounds").GetComponent<AudioController>().addModify("up");
                    main.getObject("neveraSound").GetComponent<AudioController>().addModify("up");
                    main.getObject("timeSound").GetComponent<AudioController>().addModify("fullDown");
                    main.getObject("blackScreen").GetComponent<blackScreenInterface>().toWhite();
                    // Only a solid-food delivery made before the tutorial is shown opens the
                    // fridge through showFridgeDoor, and waitCloseFridgeFn restores fixedDeltaTime
                    // and the cursor later. The other branch restores fixedDeltaTime and the mouse
                    // sprite right away.
                    if(!tutorialShown && isBuyingSolidFood){
                        showFridgeDoor = true;
                        main.getObject("door").GetComponent<doorController>().disableCursor=false;
                        tutorialShown=true;
                    }else{
                        Time.fixedDeltaTime=0.02f;
                        main.getObject("mouse").GetComponent<SpriteRenderer>().enabled=true;
                    }
				}
			}
		}
	}

    /// <summary>
    /// Polled every frame from Update until openDoor is inactive; it then opens the fridge once and
    /// starts the close timer.
    /// </summary>
    public void showFridgeDoorFn(){
        if(main.getObject("openDoor").activeInHierarchy)return;
        showFridgeDoor = false;
        main.getObject("fridgeDoorClose").GetComponent<fridgeDoorClick>().click(true);
        waitCloseFridge=true;
        waitCloseFridgeTime=0;
    }

    /// <summary>
    /// After 2 unscaled seconds it closes the fridge, unlocks the cursor and shows the mouse again.
    /// </summary>
    public void waitCloseFridgeFn(){
        waitCloseFridgeTime+=Time.unscaledDeltaTime;
        if(waitCloseFridgeTime>=2){
            waitCloseFridge=false;
            main.getObject("fridgeDoorClose").GetComponent<fridgeDoorClick>().close();
            Time.fixedDeltaTime=0.02f;
            main.getObject("mouse").SetActive(true);
            Cursor.lockState = CursorLockMode.None;
            main.getObject("mouse").GetComponent<SpriteRenderer>().enabled=true;
            main.getObject("door").GetComponent<doorController>().disableCursor=true;
        }
    }

    /// <summary>
    /// Maps a saved offer to its badge: market 0 uses food 0–3 for fruits, chicken, coffee and
    /// yogurts, and any other market uses 0–2 for pizza, hot dog and Chinese. Indexes outside these
    /// ranges mark nothing.
    /// </summary>
    private void _setOffer(int market,int food,string offerType){
        if(market==0){
            if(food==0)main.getObject("fridgeOrderFruits/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==1)main.getObject("fridgeOrderChicken/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==2)main.getObject("fridgeOrderCoffee/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==3)main.getObject("fridgeOrderYogurts/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
        }else{
            if(food==0)main.getObject("fridgeOrderPizza/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==1)main.getObject("fridgeOrderHotDog/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==2)main.getObject("fridgeOrderChinese/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
        }
    }

    public void setOffer()
    {
        lastDayOffer=main.day;
        // Clearing every badge first keeps at most one offer on screen.
        main.getObject("fridgeOrderFruits/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderYogurts/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderChicken/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderCoffee/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderPizza/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderHotDog/offerContainer").GetComponent<offerInterface>().setOffer("");
        main.getObject("fridgeOrderChinese/offerContainer").GetComponent<offerInterface>().setOffer("");
        int type;
        string offerType;
        int market;
        string eventName;
        // Random.Range with int arguments excludes the upper bound, so type is 0–2 ("33", "50",
        // "2x1") and market is 0 or 1. The pair is drawn again while it equals lastOffer; with
        // lastOffer "1_0", type 1 at market 0 is rejected and five other pairs remain, so the loop
        // ends.
        while(true){
            type = Random.Range(0,3);
            offerType = "";
            if(type==0)offerType="33";
            if(type==1)offerType="50";
            if(type==2)offerType="2x1";

            eventName = "";

            market = Random.Range(0, 2);

            if(lastOffer == type+"_"+market)continue;

            break;
        }
        lastOffer = type+"_"+market;
        int food;
        if(market==0){
            eventName="marketOffer";
            // type is always 0–2 here, so this branch always runs. food is drawn again until it is
            // 0, 2 or 3, so chicken (1) never gets the market offer.
            if(type==0 || type ==1 ||type==2){
                while(true){
                    food = Random.Range(0,4);
                    if(food!=1)break;
                }
            }else{
                food = Random.Range(0,4);
            }
            if(food==0)main.getObject("fridgeOrderFruits/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==1)main.getObject("fridgeOrderChicken/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==2)main.getObject("fridgeOrderCoffee/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==3)main.getObject("fridgeOrderYogurts/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(type==2)eventName="marketOffer2x1";
        }else{
            eventName="fastfoodOffer";
            food = Random.Range(0,3);
            if(food==0)main.getObject("fridgeOrderPizza/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==1)main.getObject("fridgeOrderHotDog/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(food==2)main.getObject("fridgeOrderChinese/offerContainer").GetComponent<offerInterface>().setOffer(offerType);
            if(type==2)eventName="fastfoodOffer2x1";
        }
        /*Event and save data */
        offer = market.ToString()+"_"+food.ToString()+"_"+offerType;
        // An email event queued through events.processEvents, with eventName as its id. It expires
        // after a caducity of 1 and is deleted then, and "replace" fills text placeholders.
        Hashtable data = new Hashtable();
        data["id"] = eventName;
        data["type"] = "addEmail";
        data["when"] = "future";
        data["sc"] = main.@object.getStory("empty");
        data["caducity"] = 1;
        data["onExpireDelete"] = true;
        data["replace"] = new Hashtable();
        // 2x1 uses its own event id, so no discount text is set for it.
        if(type==0)(data["replace"] as Hashtable)["discount"] = "fridge_33percent~";
        else if(type==1)(data["replace"] as Hashtable)["discount"] = "fridge_50percent~";

        if(market==0 && food==0)(data["replace"] as Hashtable)["food"] = "fridge_fruitLower~";
        else if(market==0 && food==1)(data["replace"] as Hashtable)["food"] = "fridge_chickenLower~";
        else if(market==0 && food==2)(data["replace"] as Hashtable)["food"] = "fridge_coffeeLower~";
        else if(market==0 && food==3)(data["replace"] as Hashtable)["food"] = "fridge_yogourtLower~";
        else if(market==1 && food==0)(data["replace"] as Hashtable)["food"] = "fridge_pizza~";
        else if(market==1 && food==1)(data["replace"] as Hashtable)["food"] = "fridge_hotDog~";
        else if(market==1 && food==2)(data["replace"] as Hashtable)["food"] = "fridge_chinese~";
        
        // The int overload returns 9 or 10; adding 0.15f and casting back to int truncates to the
        // same 9 or 10.
        int hour = (int)(Random.Range(9,11) + 0.15f);
        data["hour"] = hour.ToString();
        Array items = new Array();
        items.push(data);
        main.@object.events.processEvents(items,main.@object.getStory("empty"));
    }
}

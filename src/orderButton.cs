/*
 * Order button for the "fridgeOrderFoodMarket" and "fridgeOrderFoodFastfood" panels: a mouse
 * release calls click, which either defers to the door or places the order for type, then closes
 * both panels and disables both buttons. Each panel row is read from TextMeshPro labels, a
 * quantity and a "$" total, and becomes an "addFood" record through getFoodHash. Market orders go
 * to FridgeController.setBuyingInMaket. Fast-food orders are charged at once and queued in
 * orderedFood, and the first one schedules a delivery knock whose chat gets a rotating greeting
 * and a story hint or a tip. getFood runs the queued records as events.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using TMPro;
[System.Serializable]
public class orderButton : MonoBehaviour
{

    public string type;
    public Sprite normal;
    public Sprite inactive;
    public Sprite push;
    /// <summary>
    /// Threshold for a story hint in getFastfood: a hint is used when Random.Range(0, 100) exceeds
    /// it, so 50 gives 49 of 100 outcomes. Each hint raises it and each tip lowers it by the
    /// configured step.
    /// </summary>
    private int storyHintProb = 50;
    /// <summary>
    /// Fast-food records waiting for getFood; an empty list marks the next fast-food order as the
    /// one that schedules the delivery.
    /// </summary>
    private Array orderedFood = new Array();
    /// <summary>
    /// Bag of greeting indices not yet used, refilled with every index once empty, so greetings
    /// repeat only after all have been shown.
    /// </summary>
    private Array hellos = new Array();
    /// <summary>
    /// Tip indices already shown, keyed by the index as a string; null until the first tip, and
    /// replaced by an empty table once every tip is used.
    /// </summary>
    private Hashtable consumedTips;
    private bool tutorialFirstTime;
    /// <summary>
    /// Counts the fast-food orders that showed the tutorial panel instead of unblocking; only
    /// values below 3 show it.
    /// </summary>
    private int tutorialTimeFirstTime;
    /// <summary>
    /// Story whose hint is in the current delivery chat, or the "empty" story when a tip was
    /// chosen; consumeHint acts on it.
    /// </summary>
    private storyController storyHint;


    public virtual void Start()
    {
        main.getObject("fridgeOrderFoodMarket/fridgeOrderFoodOrderButton");
        main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton");

    }



    /// <summary>
    /// Save state as a table; the orderedFood queue and storyHintProb are not in it.
    /// </summary>
    public virtual Hashtable collectData()
    {
        Hashtable d = new Hashtable();
        d["hellos"] = this.hellos;
        d["consumedTips"] = this.consumedTips;
        d["tutorialFirstTime"] = this.tutorialFirstTime;
        d["tutorialTimeFirstTime"] = this.tutorialTimeFirstTime;
        return (d);
    }

    /// <summary>
    /// Every key must be present with the type collectData wrote, since the casts on the bool and
    /// int entries throw on a missing value.
    /// </summary>
    public virtual void setData(Hashtable d)
    {
        this.hellos = (Array)d["hellos"];
        this.consumedTips = (Hashtable)d["consumedTips"];
        this.tutorialFirstTime = (bool)d["tutorialFirstTime"];
        this.tutorialTimeFirstTime = (int)d["tutorialTimeFirstTime"];

    }

    /// <summary>
    /// Builds one "addFood" event record; callers pass as price the line total, which is the
    /// quantity times the row's label value.
    /// </summary>
    Hashtable getFoodHash(string type, int q, float price)
    {
        Hashtable h = new Hashtable();
        h["type"] = "addFood";
        h["shopId"] = type;
        h["q"] = q;
        h["price"] = price;
        return (h);

    }

    public virtual float getPrice(string txt)
    {
        // Removes every "$" and parses the rest as a float, so "$12" gives 12; float.Parse follows
        // the current culture and throws FormatException on other text.
        return (float.Parse(txt.Replace("$", string.Empty)));
    }


    public virtual void emptyFood()
    {
        storyController sh = main.@object.getStory("empty");
        orderedFood = new Array();
        Debug.Log("Vacio comida");
    }

    public virtual void getFood()
    {

        storyController sh = main.@object.getStory("empty");
        // Runs the queued fast-food records through the event system with the "empty" story, then
        // clears the queue so the next fast-food order schedules a new delivery.
        main.@object.events.processEvents(orderedFood, sh);
        orderedFood = new Array();

        //Tutorial
        if (!tutorialFirstTime)
        {
            // One-time tutorial step: mark the fridge as open, hide the "mouse" object, lock the
            // cursor and force the closed door's click, since an unforced click is ignored while
            // the cursor is locked.
            tutorialFirstTime = true;
            (main.getObject("fridge").GetComponent(typeof(ShowFridgeController)) as ShowFridgeController).fridgeDoorOpen = true;
            main.getObject("mouse").SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
            (main.getObject("fridgeDoorClose").GetComponent(typeof(fridgeDoorClick)) as fridgeDoorClick).click(true);
        }



    }


    public virtual void getSupermarket()
    {
        // While the landlord is knocking, no order is placed and the door is clicked instead.
        if ((main.getObject("door").GetComponent(typeof(doorController)) as doorController).isLandlordKnocking())
        {
            (main.getObject("door").GetComponent(typeof(doorController)) as doorController).click();

        }
        else
        {
            Array d = new Array();

            float subtotal = 0;

            int q = int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderFruits").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
            float price = getPrice((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderFruits").Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
            // Line total is the quantity times the value in the row's total label, so quantity 2
            // and "$3" give 6; a zero quantity adds no record but still adds 0 to subtotal.
            float p = (int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderFruits").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) * (price);
            if (q > 0)
                d.push(getFoodHash("Fruit", q, p));

            subtotal += p;


            q = int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderYogurts").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
            price = getPrice((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderYogurts").Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
            p = (int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderYogurts").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) * (price);
            if (q > 0)
                d.push(getFoodHash("Yogurt", q, p));
            subtotal += p;

            q = int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderChicken").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
            price = getPrice((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderChicken").Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
            p = (int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderChicken").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) * (price);
            if (q > 0)
                d.push(getFoodHash("Chicken", q, p));
            subtotal += p;

            q = int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderCoffee").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
            price = getPrice((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderCoffee").Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
            p = (int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderCoffee").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) * (price);
            if (q > 0)
                d.push(getFoodHash("Coffee", q, p));
            subtotal += p;


            // The charge comes from the panel's own total label, parsed as an int after removing
            // "$", not from the per-row sums.
            string pStr = (main.getObject("fridgeOrderFoodMarket/fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text;
            int precio = int.Parse(pStr.Replace("$", string.Empty));


            // The item count for FridgeController sums the fruit, yogurt and chicken quantities;
            // coffee is in d but not in this count.
            int q2 = (int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderFruits").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) + (int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderYogurts").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) + (int.Parse((main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderChicken").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text));

            FridgeController script = ((FridgeController)main.getObject("fridge").GetComponent(typeof(FridgeController)));

            // The price is passed negated, so a "$15" total is sent as -15.
            script.setBuyingInMaket(d, -precio,q2);


        }
    }

    public virtual void consumeHint()
    {
        Debug.Log(storyHint);
        storyHint.consumeHint();
    }

    public virtual void getFastfood()
    {
        orderButton self = this;
        Array d = new Array();

        float subtotal = 0;


        // Captured before the rows are read: only an order placed while the queue is empty goes on
        // to schedule the delivery knock.
        bool firstFood = true;
        if (orderedFood.length > 0)
            firstFood = false;



        int q = int.Parse((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderPizza").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
        float price = getPrice((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderPizza").Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
        float p = (int.Parse((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderPizza").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) * (price);
        // Fast-food rows push straight into the shared orderedFood queue rather than a local list,
        // so repeated orders before getFood add up.
        if (q > 0)
            orderedFood.push(self.getFoodHash("Pizza", q, p));

        subtotal += p;


        q = int.Parse((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderHotDog").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
        price = getPrice((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderHotDog").Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
        p = (int.Parse((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderHotDog").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) * (price);
        if (q > 0)
            orderedFood.push(self.getFoodHash("Hotdog", q, p));
        subtotal += p;

        q = int.Parse((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderChinese").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
        price = getPrice((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderChinese").Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text);
        p = (int.Parse((main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderChinese").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text)) * (price);
        if (q > 0)
            orderedFood.push(self.getFoodHash("Chinese", q, p));
        subtotal += p;

        string pStr = null;
        pStr = (main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderTotal").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text;
        pStr = pStr.Replace("$", string.Empty);

        // Every fast-food order is charged now, as a negative bank movement dated main.day, even
        // when it only adds to a pending delivery.
        int precio = int.Parse(pStr);

        (main.getObject("Bank").GetComponent(typeof(BankController)) as BankController)
            .addMoneyMovement(new Boo.Lang.Hash { { "concept", "misc2_nearFreshMarket3~" }, { "date", main.day }, { "quantity", -precio } });

        // Later orders stop here, because the run that first filled the queue already scheduled
        // the delivery.
        if (!firstFood)
            return;
        storyController story = main.@object.getStory("empty");

        Hashtable data = new Hashtable();


        // Delivery event: a knock one hour ahead that carries the "food" chat of the "empty"
        // story, filled in below.
        data["type"] = "knockDoor";
        data["when"] = "future";
        data["hour"] = "+1";
        data["image"] = "Motorista";
        data["string"] = "Es el repartido de comida";

        // Entry 1 of chat "1"'s texts is disabled when main.money is under 3 and re-enabled
        // otherwise. It is rewritten on every scheduled delivery, so it follows the current
        // balance.
        if (main.money < 3)
            ((((((story.getStoryData() as Hashtable)["chats"] as Hashtable)["food"] as Hashtable)["1"] as Hashtable)["texts"] as Array)
                      [1] as Hashtable)["disabled"] = true;
        else
            ((((((story.getStoryData() as Hashtable)["chats"] as Hashtable)["food"] as Hashtable)["1"] as Hashtable)["texts"] as Array)
                      [1] as Hashtable)["disabled"] = false;






        // Greeting candidates come from chat "6", and one is copied into chat "1" below.
        Array s = ((((story.getStoryData() as Hashtable)["chats"] as Hashtable)["food"] as Hashtable)["6"] as Hashtable)["text"] as Array;

        if (hellos.length == 0)
        {
            // Refills the bag with each index once, so 3 greetings give [0, 1, 2]; drawing
            // position 1 uses greeting 1 and leaves [0, 2].
            hellos = new Array(s.length);
            for (int i = 0; i < s.length; i++)
                hellos[i] = i;
        }

        // The int overload of Random.Range excludes the maximum, so rnd is always a valid position
        // in hellos.
        int rnd = (int)Random.Range(0, hellos.length);

        ((((story.getStoryData() as Hashtable)["chats"] as Hashtable)["food"] as Hashtable)["1"] as Hashtable)["text"] = (s[(int)hellos[rnd]] as Hashtable)["text"];
        hellos.RemoveAt(rnd);


        //-----------------------HINT-------------

        string hint = null;

        Array storiesHints = new Array();


        // Hint candidates are stories with a non-empty hint, a diaryState exactly equal to
        // string.Empty, and no waiting flag.
        foreach (object i in main.storiesControllers.Keys)
        {

            hint = (main.storiesControllers[i] as storyController).getHint() as string;

            if (string.IsNullOrEmpty(hint))
                continue;

            if ((main.storiesControllers[i] as storyController).diaryState != string.Empty)
                continue;


            if ((main.storiesControllers[i] as storyController).isWaiting)
                continue;

            storiesHints.push(main.storiesControllers[i] as storyController);




        }



        //condiciones para entrar por los consejos
        //que la historia tenga algo que decir
        //que no esté en waiting
        if ((Random.Range(0, 100) > storyHintProb) && (storiesHints.length > 0))
        {
            //Algun consejo
            int modifyProbVal = (int)main.genericConfig["deliveryStoryCommentModifyProb"];
            // After a hint the threshold rises, for example from 50 to 60 with a step of 10, which
            // makes the next hint less likely; the else branch lowers it and makes a hint more
            // likely.
            storyHintProb += (int)modifyProbVal;

            storyHint = storiesHints[Random.Range(0, storiesHints.length)] as storyController;
            ((((story.getStoryData() as Hashtable)["chats"] as Hashtable)["food"] as Hashtable)["4"] as Hashtable)["text"] = storyHint.getHint();
        }
        else
        {
            //solo diciendo que se acuerde de alimentar al gato
            int modifyProbVal = (int)main.genericConfig["deliveryStoryCommentModifyProb"];
            storyHintProb -= (int)modifyProbVal;

            Array s2 = ((((story.getStoryData() as Hashtable)["chats"] as Hashtable)["food"] as Hashtable)["5"] as Hashtable)["text"] as Array;

            if (consumedTips == null)
                consumedTips = new Hashtable();

            bool foundOne = false;
            //encontrar alguno que no se haya dicho
            for (int i = 0; i < s2.length; i++)
            {
                // This loop only checks whether any tip index is still unused; the index itself is
                // drawn at random afterwards.
                if (consumedTips[i.ToString()] != null && (bool)consumedTips[i.ToString()])
                    continue;
                foundOne = true;
                break;
            }

            // When every tip has been used, the record is cleared, so the draw loop below finds an
            // unused index and ends.
            if (!foundOne)
                consumedTips = new Hashtable();



            int rnd2 = 0;
            //el rnd si no esta en el hash entonces el rnd sirve
            while (true)
            {
                // Redraws until the index is not marked, then marks it; with tips 0 and 2 used out
                // of 3, the loop repeats until it draws 1.
                rnd2 = (int)Random.Range(0, s2.length);
                if (consumedTips[rnd2.ToString()] != null && (bool)consumedTips[rnd2.ToString()])
                    continue;
                consumedTips[rnd2.ToString()] = true;
                break;

            }

            ((((story.getStoryData() as Hashtable)["chats"] as Hashtable)["food"] as Hashtable)["4"] as Hashtable)["text"] = (s2[rnd2] as Hashtable)["text"];


            // With a tip, storyHint points at the "empty" story, so consumeHint acts on that
            // story.
            storyHint = story;

        }




        // The food chat, read from getStoryData after the greeting and the hint or tip were
        // written, becomes the knock's conversation.
        data["conversation"] = (((story.getStoryData() as Hashtable)["chats"] as Hashtable)["food"] as Hashtable);

        Array events = new Array();
        events.Push(data);
        main.@object.events.processEvents(events, story);















    }

    /// <summary>
    /// Turning off the BoxCollider stops the mouse callbacks on this button, and click returns
    /// early while its collider is disabled.
    /// </summary>
    public virtual void setDisabled()
    {
        (GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = false;
        (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = inactive;
    }

    public virtual void setEnabled()
    {
        (GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = true;
        (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = normal;

    }


    public virtual void OnMouseExit()
    {
        (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = normal;
    }

    public virtual void click()
    {
        //Optimizacion
        if (!(GetComponent(typeof(Collider)) as Collider).enabled)
            return;

        (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = normal;


        // Door states take priority over ordering: a knocking landlord closes both panels and
        // clicks the door, and with coquePolice set the door is dismissed and the panels closed.
        // Neither case places an order or disables the buttons.
        if ((main.getObject("door").GetComponent(typeof(doorController)) as doorController).isLandlordKnocking())
        {
            main.getObject("fridgeOrderFoodFastfood").SetActive(false);
            main.getObject("fridgeOrderFoodMarket").SetActive(false);
            (main.getObject("door").GetComponent(typeof(doorController)) as doorController).click();

        }
        else if (main.@object.coquePolice)
        {
            (main.getObject("door").GetComponent(typeof(doorController)) as doorController).dismissDoor();
            main.getObject("fridgeOrderFoodFastfood").SetActive(false);
            main.getObject("fridgeOrderFoodMarket").SetActive(false);

        }
        else
        {

            // type must be "fastfood" or "market" to order; any other value still closes the
            // panels and disables both buttons.
            if (type == "fastfood")
                getFastfood();
            if (type == "market")
                getSupermarket();

            main.getObject("fridgeOrderFoodFastfood").SetActive(false);
            main.getObject("fridgeOrderFoodMarket").SetActive(false);

            ((main.getObject("fridgeOrderFoodMarket/fridgeOrderFoodOrderButton")).GetComponent(typeof(orderButton)) as orderButton).setDisabled();
            ((main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton")).GetComponent(typeof(orderButton)) as orderButton).setDisabled();


            // The first three orders from the fast-food panel, at counts 0, 1 and 2, show the
            // tutorial panel and skip unblock; from the fourth on, the popup block is released.
            if (tutorialTimeFirstTime < 3 && transform.parent.name == "fridgeOrderFoodFastfood")
            {
                main.getObject("fridgeOrderFoodFastfoodTutorial").SetActive(true);
                tutorialTimeFirstTime++;

            }
            else
                ((main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI)) as popUpBlockUI)).unblock();
        }


    }

    public virtual void OnMouseOver()
    {




        // Holding the left button shows the push sprite, and a release clicks; click or
        // OnMouseExit puts back the normal sprite.
        if (Input.GetMouseButton(0))
        {
            (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = push;
        }

        if (Input.GetMouseButtonUp(0))
            click();
    }
}

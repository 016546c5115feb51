/*
 * Drives the apartment that Home.Build sets up, using clicks, hovers and frame steps, then reads
 * scene objects and static values to check the game's food flows. These flows are eating from the
 * fridge and coffee maker, market and fast-food orders, the delivery that opens the fridge, and
 * the daily discount. Each test builds a fresh scene, lets two frames run, and only then writes
 * the needs, money, stock or saved data it starts from. Slot and Txt find objects by the same
 * paths that Home.BuildFridge and Home.OrderPanel create, so renaming a path there breaks the
 * lookups here. Home.Until advances game time through Home.Pass, which also fires due future
 * events.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FridgeTests
    {
        /// <summary>
        /// Coffee has its own coffeeMaker object outside the fridge. Every other food is looked up
        /// by its leaf name, fridgeContent plus the food, so "Pizza" gives fridgeContentPizza, and
        /// Home.Get resolves it.
        /// </summary>
        static clickFood Slot(string t) => Home.Get(t == "Coffee" ? "coffeeMaker" : "fridgeContent" + t).GetComponent<clickFood>();
        /// <summary>
        /// Partial paths such as foodPopUpBg2/foodPopUpText1 leave out their outer parents.
        /// GetComponent must find a TMP_Text at the path, or reading .text fails.
        /// </summary>
        static string Txt(string path) => Home.Get(path).GetComponent<TMP_Text>().text;

        [Fact]
        public void EatingFromTheFridgeFeedsAndShowsTheFoodsEffects()
        {
            Home.Build();
            // The frames run before any value is set, so whatever the components do on their first
            // frames comes before the test's own starting state.
            Scene.Frames(2);
            // With two pizzas in stock, eating one leaves 1. The sprite then shows states[1],
            // which Home.BuildFridge names Pizza1.
            Slot("Pizza").setQ(2);
            HungerController.hunger = 50;
            HealthController.health = 90;

            // Clicking the closed door opens the fridge: the contents appear and the closed-door
            // object hides.
            EngineHost.Click(Home.Get("fridgeDoorClose"));
            Assert.True(Home.Get("fridgeContent").activeSelf);
            Assert.False(Home.Get("fridgeDoorClose").activeSelf);

            var pizza = Slot("Pizza").gameObject;
            EngineHost.Point(pizza);
            Scene.Frames(20);                                   // hovering shows the popup with the pizza's effects
            Assert.Equal("+40", Txt("foodPopUpBg2/foodPopUpText1"));
            Assert.Equal("-2", Txt("foodPopUpBg2/foodPopUpText2"));
            // The x and y match popupPosition2, which Home.BuildFridge places at (2, 2, 0). The
            // popup itself sits at z -900.
            Assert.Equal(new Vector3(2, 2, -900), Home.Get("foodPopUp").transform.position);

            EngineHost.Click(pizza);
            Scene.Frames(70);                                   // the hunger bar blinks, then takes the food
            Assert.Equal(1, Slot("Pizza").currentQ);
            Assert.Equal("Pizza1", pizza.GetComponent<SpriteRenderer>().sprite.name);
            // Hunger goes from 50 up by the popup's +40 to 90. The range allows up to half a point
            // below 90 for the frames that pass.
            Assert.InRange(HungerController.hunger, 89.5f, 90f);
            // Health is 90 minus the popup's 2.
            Assert.Equal(88f, HealthController.health);

            // fridgeBlock carries the fridgeOutsieClick component.
            EngineHost.Click(Home.Get("fridgeBlock"));          // a click outside closes the fridge
            Assert.False(Home.Get("fridgeContent").activeSelf);
            Assert.True(Home.Get("fridgeDoorClose").activeSelf);
        }
    

        [Fact]
        public void MarketShoppingChargesTheBankBlacksOutAndFillsTheFridge()
        {
            Home.Build(money: 100);
            Scene.Frames(2);
            EngineHost.Click(Home.Get("badgeMarket"));
            Assert.True(Home.Get("fridgeOrderFoodMarket").activeSelf);
            // This is the market order's delivery time as the panel shows it.
            Assert.Equal("30'", Txt("fridgeOrderFoodOrderTime"));
            var more = Home.Get("fridgeOrderFruits/more");
            // Two clicks of the fruit line's more button raise its quantity from 0 to 2.
            EngineHost.Click(more);
            EngineHost.Click(more);
            Assert.Equal("2", Txt("fridgeOrderFruits/fridgeOrderFoodOrderQuantity"));
            // Two fruits cost 6$ in total, which is 3$ each by these figures.
            Assert.Equal("6$", Txt("fridgeOrderFoodMarket/fridgeOrderFoodOrderTotal"));

            EngineHost.Click(Home.Get("fridgeOrderFoodMarket/fridgeOrderFoodOrderButton"));
            Assert.False(Home.Get("fridgeOrderFoodMarket").activeSelf);
            // isBuying stays true while the black screen covers the shopping trip.
            Assert.True(Home.Main.fridgeControllerComponent.isBuying);
            Assert.Equal("Shopping...", Txt("blackScreen/blackScreenText"));
            Assert.Equal(100f, main.money);                     // paid on delivery, an hour later

            // This runs up to 4000 frames of 0.05 s each and stops as soon as isBuying clears. If
            // it never clears, the failure shows up only in the asserts below.
            Home.Until(() => !Home.Main.fridgeControllerComponent.isBuying, 4000, 0.05f);
            // The balance is 100 minus the 6$ total.
            Assert.Equal(94f, main.money);
            Assert.Equal("$94", Txt("moneyText"));
            // The money icon's feedback shows the charge as a signed amount.
            Assert.Equal("-$6", Txt("iconoDinero/text"));
            Assert.Equal(2, Slot("Fruit").currentQ);
            // When the shopping ends, the black screen is back in its "white" mode.
            Assert.Equal("white", Home.Main.blackScreenInterfaceComponent.getMode());
            // This waits up to 600 frames at the default 1/60 s, which is ten seconds.
            Home.Until(() => Home.Get("fridgeContent").activeSelf, 600);   // the first delivery shows the fridge
            Assert.True(Home.Get("fridgeContent").activeSelf);
        }
    

        [Fact]
        public void FastFoodIsPaidAtOnceAndComesWithTheDeliveryKnock()
        {
            Home.Build(money: 100);
            Scene.Frames(2);
            EngineHost.Click(Home.Get("badgeFastfood"));
            EngineHost.Click(Home.Get("fridgeOrderPizza/more"));
            // One pizza costs 10$ on the fast-food panel.
            Assert.Equal("10$", Txt("fridgeOrderFoodFastfood/fridgeOrderFoodOrderTotal"));
            EngineHost.Click(Home.Get("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton"));
            // The money is taken at the click: 100 - 10 gives 90.
            Assert.Equal(90f, main.money);
            // The fast-food tutorial panel shows after the order.
            Assert.True(Home.Get("fridgeOrderFoodFastfoodTutorial").activeSelf);

            Home.Until(() => Home.Get("knockingDoor").activeSelf, 2000, 0.05f);   // an hour later the courier knocks
            Assert.True(Home.Get("knockingDoor").activeSelf);
            // The knock is the last of the last events. Cast throws if any entry is not a
            // Hashtable.
            var knock = (Hashtable)Home.Main.events.getLastEvents().Cast<Hashtable>().Last();
            Assert.Equal("Motorista", knock["image"]);
            // conversation is keyed by strings, and entry "1" holds the onCallEnd events that
            // deliver the food.
            var chat = (Hashtable)((Hashtable)knock["conversation"])["1"];
            // The pizza is not in the fridge until the door chat ends.
            Assert.Equal(0, Slot("Pizza").currentQ);
            Home.Main.events.processEvents((UnityScript.Lang.Array)chat["onCallEnd"], Home.Main.getStory("empty"));   // the chat at the door ends
            Assert.Equal(1, Slot("Pizza").currentQ);
            Assert.True(Home.Get("fridgeContent").activeSelf);   // the first delivery shows the fridge
        }

        [Fact]
        public void TheDeliveryOpensTheFridgeForTwoSecondsEachTime()
        {
            Home.Build(money: 100);
            Scene.Frames(2);
            var button = Home.Get("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton").GetComponent<orderButton>();
            // Returns the newest knockDoor event, or null when there is none. Comparing by
            // reference tells a new knock apart from the previous one.
            Hashtable Knock() => Home.Main.events.getLastEvents().Cast<Hashtable>().LastOrDefault(e => (string)e["type"] == "knockDoor");
            for (int order = 0; order < 2; order++)
            {
                // The save round-trip runs before each of the two orders, so the check that the
                // fridge opens covers the second delivery too.
                var saved = button.collectData();
                saved["tutorialFirstTime"] = false;                // as a save from before the first delivery holds it
                button.setData(saved);
                var before = Knock();
                EngineHost.Click(Home.Get("badgeFastfood"));
                EngineHost.Click(Home.Get("fridgeOrderPizza/more"));
                EngineHost.Click(button.gameObject);
                // This waits until a knock that differs from the one seen before the order
                // appears.
                Home.Until(() => Knock() != before, 2000, 0.05f);
                var chat = (Hashtable)((Hashtable)Knock()["conversation"])["1"];
                Home.Main.events.processEvents((UnityScript.Lang.Array)chat["onCallEnd"], Home.Main.getStory("empty"));
                // One frame lets the delivery's events take effect before the fridge is checked.
                Scene.Frames(1);
                Assert.True(Home.Get("fridgeContent").activeSelf);
                // 2.1 s is just over the two seconds the fridge stays open.
                EngineHost.Run(2.1f);
                Assert.False(Home.Get("fridgeContent").activeSelf);   // closed again two seconds on
                Assert.True(Home.Get("fridgeDoorClose").activeSelf);
            }
        }

        [Fact]
        public void EachNewDayBringsOneDiscountAndItsEmail()
        {
            Home.Build();
            // Day 1 at 09:30 is one day constant plus 9.5 hour constants, a day after the 10:00 of
            // day 0 that Build set.
            Home.SetTime(main.dayConstant + 9.5f * main.hourConstant);
            Scene.Frames(2);
            // Single throws unless exactly one future event is queued.
            var offer = Home.Main.events.getFutureEvents().Cast<Hashtable>().Single();
            Assert.Equal("addEmail", offer["type"]);
            var badges = new[] { "fridgeOrderPizza", "fridgeOrderHotDog", "fridgeOrderChinese", "fridgeOrderFruits", "fridgeOrderYogurts", "fridgeOrderChicken", "fridgeOrderCoffee" }
                .Select(l => Txt(l + "/offerContainer")).Where(t => t != "").ToList();
            // Exactly one of the seven order lines may show offer text, and Assert.Single returns
            // that text.
            var shown = Assert.Single(badges);
            var replace = (Hashtable)offer["replace"];
            // A 2x1 offer has no discount string. A shown "-33%" expects fridge_33percent~, and
            // any other shown text expects fridge_50percent~.
            Assert.Equal(shown == "2x1" ? null : shown == "-33%" ? "fridge_33percent~" : "fridge_50percent~", replace["discount"]);
            Assert.EndsWith(shown == "2x1" ? "Offer2x1" : "Offer", (string)offer["id"]);
            // Five more frames must not queue a second offer.
            Scene.Frames(5);
            Assert.Single(Home.Main.events.getFutureEvents());   // one offer a day
        }
    

        [Fact]
        public void OrderLinesStepByTheSavedOfferAndTheButtonWaitsForAnAffordableTotal()
        {
            Home.Build(money: 15);
            Scene.Frames(2);
            var fridge = Home.Main.fridgeControllerComponent;
            var saved = fridge.collectData();
            saved["offer"] = "1_0_2x1";                          // pizza 2x1, as a save keeps it
            fridge.setData(saved);
            Assert.Equal("2x1", Txt("fridgeOrderPizza/offerContainer"));
            EngineHost.Click(Home.Get("badgeFastfood"));
            // Clicking less at 0 keeps the quantity at 0.
            EngineHost.Click(Home.Get("fridgeOrderPizza/less"));
            Assert.Equal("0", Txt("fridgeOrderPizza/fridgeOrderFoodOrderQuantity"));
            // Under the 2x1 offer, one click adds two pizzas and the total stays at one pizza's
            // 10$.
            EngineHost.Click(Home.Get("fridgeOrderPizza/more"));
            Assert.Equal("2", Txt("fridgeOrderPizza/fridgeOrderFoodOrderQuantity"));
            Assert.Equal("10$", Txt("fridgeOrderFoodFastfood/fridgeOrderFoodOrderTotal"));
            // The order button's collider is enabled only while the total fits in the bank
            // balance.
            var button = Home.Get("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton").GetComponent<BoxCollider>();
            Assert.True(button.enabled);
            // One more click doubles the total to 20$.
            EngineHost.Click(Home.Get("fridgeOrderPizza/more"));
            Assert.Equal("20$", Txt("fridgeOrderFoodFastfood/fridgeOrderFoodOrderTotal"));
            Assert.False(button.enabled);                        // 20 is more than the 15 in the bank
        }

        [Fact]
        public void CoffeeShowsItsSleepEffectAndEmptySlotsDoNotFeed()
        {
            Home.Build();
            Scene.Frames(2);
            SleepController.sleep = 50;
            Slot("Coffee").setQ(1);
            var coffee = Slot("Coffee").gameObject;
            EngineHost.Point(coffee);
            Scene.Frames(20);
            // Coffee uses the third popup background with three texts, and the test expects +2, 0
            // and +15 in that order.
            Assert.Equal(new[] { "+2", "0", "+15" }, new[] { 1, 2, 3 }.Select(i => Txt("foodPopUpBg3/foodPopUpText" + i)));
            EngineHost.Click(coffee);
            EngineHost.Click(coffee);                            // the pot is empty now
            // The second click on the empty pot plays the invalid-click sound.
            Assert.True(Home.Get("soundContainer/ClickInvalido").GetComponent<AudioSource>().isPlaying);
            Scene.Frames(60);
            // Sleep goes from 50 up by the popup's +15 to 65, less a small margin for the frames
            // that pass.
            Assert.InRange(SleepController.sleep, 64.5f, 65f);

            // Clicking the closed door reopens the fridge for the empty-slot check.
            EngineHost.Click(Home.Get("fridgeDoorClose"));
            HungerController.hunger = 50;
            EngineHost.Click(Slot("Fruit").gameObject);          // nothing there: the click closes the fridge
            Assert.False(Home.Get("fridgeContent").activeSelf);
            var item = Scene.Add<foodClick>("fridge/items/fruit"); // a food item under the fridge eats its type
            item.type = "fruit";
            EngineHost.Click(item.gameObject);
            Scene.Frames(60);
            // Hunger goes from 50 up by 15 from the fruit item, less a small margin.
            Assert.InRange(HungerController.hunger, 64.5f, 65f);
        }
    }
}

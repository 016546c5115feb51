// The in-game browser (diary-keyword search, result pages, history) and the shop (category, item pop-up,
// address from the diary, buying), each driven by clicks on the objects whose OnMouseOver handles them.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.DeskBuilder;

namespace Game.Tests
{
    public class BrowserShopTests
    {
        /// <summary>
        /// The BrowserController that Desk builds, kept static so that the helpers and tests can
        /// call open and enterPressed on it.
        /// </summary>
        static BrowserController browser;
        /// <summary>
        /// The story that Main() returns; the keyword texts, story variables and queued events in
        /// these tests are read against it.
        /// </summary>
        static storyController story1;

        /// <summary>main, the two stories, the diary and the browser window with its pages and shop, as the scene has them.</summary>
        static void Desk()
        {
            // Main() comes from DeskBuilder, and its returned story supplies the keywords for the
            // diary words added below.
            story1 = Main();

            // the diary: keyword selection (search terms, shop address)
            Off<diaryController>("diaryObject");
            // The diary object is added switched off; the first test expects a click on a term
            // button to open it (diaryOpen).
            Reg("DiaryTabs");
            Reg("safetyNet", typeof(safetyNetController));
            foreach (var s in new[] { "Left", "Right", "Bottom", "Top", "Click", "Line" }) Reg("blockTutorialSearch" + s);
            Reg("tutorialSearchMouse");
            // Each diary word copies its id and display text from story1's keyword info, so labels
            // such as "Ann" for "ann" come from the story; the Hashtable cast fails if the story
            // has no entry for an id.
            foreach (var id in new[] { "key", "ann", "lamp", "elmStreet" })
            {
                var kw = Scene.Add<keywordInterface>("diaryStory/diarystory1/diaryWord" + id);
                kw.id = id;
                kw.text = kw.textId = (string)((Hashtable)story1.getKeywordInfo(id))["text"];
                kw.sc = story1;
            }

            // the browser window
            Reg("desktopBrowser", typeof(installAppInterface), typeof(SpriteRenderer), typeof(BoxCollider)).GetComponent<installAppInterface>().appInstalled = true;
            // Both desktop app icons are marked installed, so the browser and the shop open
            // without an install step.
            Reg("desktopShop", typeof(installAppInterface), typeof(SpriteRenderer), typeof(BoxCollider)).GetComponent<installAppInterface>().appInstalled = true;
            Reg("Browser/openApp");
            foreach (var page in new[] { "SearchResults", "Web", "buyPopUpDirs", "dirBar", "searchButtonTermNoResults" })
                Reg("Browser/" + page, typeof(TMPro.TextMeshPro));
            foreach (var t in new[] { "Name", "Phone", "Address" }) Reg("Browser/PhoneGuide/phoneGuide" + t, typeof(TMPro.TextMeshPro), typeof(TextController));
            foreach (var t in new[] { "Name", "Category", "DataField1", "DataField2", "DataField3", "DataField4", "Text" })
                Reg("Browser/Wiki/wiki" + t, typeof(TMPro.TextMeshPro), typeof(TextController));
            foreach (var t in new[] { "Background1", "Background2", "Background3", "ImageHeader", "ImageBottom" }) Reg("Browser/Wiki/wiki" + t, typeof(SpriteRenderer));
            foreach (var t in new[] { "Name", "Status", "Phone", "Job", "Email" }) Reg("Browser/Metayou/metayou" + t, typeof(TMPro.TextMeshPro), typeof(TextController));
            Reg("Browser/Metayou/metayouImage", typeof(SpriteRenderer));
            // The post template's text and image children are created before the template itself
            // is registered; a metayou entry's posts fill this template, and the test reads its
            // text.
            Scene.Obj("Browser/Metayou/tplmetayouPublish1/metayouPublishText", typeof(TMPro.TextMeshPro), typeof(TextController));
            Scene.Obj("Browser/Metayou/tplmetayouPublish1/metayouPublishImage", typeof(SpriteRenderer));
            Reg("Browser/Metayou/tplmetayouPublish1");
            foreach (var t in new[] { "newAllText", "newSource" }) Reg("Browser/News/" + t, typeof(TMPro.TextMeshPro), typeof(TextController));
            Reg("Browser/News/newImage", typeof(SpriteRenderer));
            Reg("tplFont", typeof(TMPro.TextMeshPro));
            Reg("Browser/Maps/mapsText", typeof(TMPro.TextMeshPro), typeof(TextController));
            Reg("Browser/Maps/mapsImage", typeof(SpriteRenderer));
            // Each search button gets the type string its click acts on: search, term1, term2 or
            // removeItems.
            foreach (var (name, t) in new[] { ("Search", "search"), ("Term1", "term1"), ("Term2", "term2"), ("RemoveTerms", "removeItems") })
                Reg("Browser/SearchScreen/searchButton" + name, typeof(SpriteRenderer), typeof(BoxCollider), typeof(searchButtonInterface))
                    .GetComponent<searchButtonInterface>().type = t;
            foreach (var t in new[] { "TermText", "Term1Text", "Term2Text", "Txt" }) Reg("Browser/SearchScreen/searchButton" + t, typeof(TMPro.TextMeshPro));
            Reg("Browser/SearchScreen/searchTextBg");
            // Each bar button keeps its type and an Off sprite named after it, such as nextOff,
            // which the history test reads.
            foreach (var t in new[] { "back", "next", "home" })
            {
                var b = Scene.Obj("Browser/bar/" + t, typeof(SpriteRenderer), typeof(browserButtonInterface)).GetComponent<browserButtonInterface>();
                b.type = t;
                b.desactive = Spr(t + "Off");
            }

            // the shop
            foreach (var s in new[] { "soundVision", "home", "drugs", "drinks" })
                Scene.Add<shopSectionInterface>("Browser/Shop/shopSections/" + s).sectionId = s;
            Reg("Browser/Shop/shopSections");
            Reg("Browser/Shop/sectionSelected");
            Reg("Browser/Shop/shopNotAvailable");
            // Four item slots, each with a name, price, image, buy button and an availability
            // indicator given the high, low and none sprites; the shop tests read slots 1 to 4.
            for (int i = 1; i <= 4; i++)
            {
                var slot = "Browser/Shop/shopItemList" + i;
                Reg(slot);
                Scene.Obj(slot + "/shopItemListName", typeof(TMPro.TextMeshPro), typeof(TextController));
                Scene.Obj(slot + "/shopItemListPrice", typeof(TMPro.TextMeshPro));
                Scene.Obj(slot + "/shopItemListImage", typeof(SpriteRenderer));
                Scene.Obj(slot + "/shopItemListBuyButton", typeof(SpriteRenderer), typeof(buyButtonInterface));
                var av = Scene.Add<shopAvailabilityInterface>(slot + "/shopItemAvailability");
                Scene.Add<SpriteRenderer>(slot + "/shopItemAvailability");
                (av.high, av.low, av.none) = (Spr("high"), Spr("low"), Spr("none"));
            }
            foreach (var t in new[] { "shopPopUpBlock", "shopPreBuy", "shopPopUpBuyDisable", "shopConfirmation" }) Reg("Browser/Shop/" + t);
            Reg("Browser/Shop/shopConfirmation/shopPopUpText", typeof(TMPro.TextMeshPro), typeof(locationText));
            // Also registered with main under the two-part key, so lookups by
            // "shopConfirmation/shopPopUpText" reach the object whose text the purchase tests
            // read.
            main.setObject("shopConfirmation/shopPopUpText", GameObject.Find("Browser/Shop/shopConfirmation/shopPopUpText"));
            foreach (var t in new[] { "shopPopUpNotAvailable", "shopPopUpAddress", "shopPopUpBuyPrice", "shopPopUpBuyPriceShadow" }) Reg("Browser/Shop/" + t, typeof(TMPro.TextMeshPro));
            Reg("Browser/Shop/shopPopUpBuyImage", typeof(SpriteRenderer));
            Reg("Browser/Shop/shopPopUp/shopPopUpAddressBg", typeof(shopChooseAddress));
            Scene.Obj("Browser/Shop/shopPopUp/shopPopUpName", typeof(TMPro.TextMeshPro), typeof(locationText));
            foreach (var t in new[] { "shopPopUpPrice", "shopPopUpPriceShadow" }) Scene.Obj("Browser/Shop/shopPopUp/" + t, typeof(TMPro.TextMeshPro));
            Reg("Browser/Shop/shopPopUp/shopPopUpDescription", typeof(TMPro.TextMeshPro), typeof(TextController));
            Scene.Obj("Browser/Shop/shopPopUp/shopPopUpImage", typeof(SpriteRenderer));
            var pav = Scene.Add<shopAvailabilityInterface>("Browser/Shop/shopPopUp/shopPopUpItemAvailability");
            Scene.Add<SpriteRenderer>("Browser/Shop/shopPopUp/shopPopUpItemAvailability");
            (pav.high, pav.low, pav.none) = (Spr("high"), Spr("low"), Spr("none"));
            // The pop-up buy button gets three sprites; the tests expect buyOff before an address
            // is chosen and buyOn after.
            var buy = Reg("Browser/Shop/shopPopUp/shopPopUpBuy", typeof(SpriteRenderer), typeof(popUpBuyButton)).GetComponent<popUpBuyButton>();
            (buy.enabledSpr, buy.disabledSpr, buy.clickSpr) = (Spr("buyOn"), Spr("buyOff"), Spr("buyPressed"));
            Reg("Browser/Shop/shopPopUp");
            // Bank() adds the bank objects, whose first entry the purchase test reads for the
            // "-$15" line.
            Bank();
            // The BrowserController is added last, once all its pages exist, and one frame runs
            // before any test clicks.
            browser = Reg("Browser", typeof(BrowserController)).GetComponent<BrowserController>();
            browser.type = "Browser";
            Scene.Frames(1);
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so every path clicked here must be active
        /// in the hierarchy at that moment.
        /// </summary>
        static void Click(string path) => EngineHost.Click(GameObject.Find(path));

        /// <summary>Search term 1 (and 2) chosen from the diary, then the search button.</summary>
        static void Search(string term1, string term2 = null)
        {
            // A term button opens the diary, and the next diary word clicked fills that term.
            Click("Browser/SearchScreen/searchButtonTerm1");
            Click("diaryStory/diarystory1/diaryWord" + term1);
            if (term2 != null)
            {
                Click("Browser/SearchScreen/searchButtonTerm2");
                Click("diaryStory/diarystory1/diaryWord" + term2);
            }
            // The search runs only when this button is clicked, after both terms are set.
            Click("Browser/SearchScreen/searchButtonSearch");
        }

        /// <summary>
        /// activeInHierarchy is false when any parent is inactive, so a page counts as shown only
        /// if every object above it is active too.
        /// </summary>
        static bool Shown(string page) => main.getObject(page).activeInHierarchy;

        [Fact]
        public void Searching_two_diary_keywords_opens_their_wiki_page()
        {
            Desk();
            Click("Browser/SearchScreen/searchButtonTerm1");
            Assert.True(main.getObject("diaryObject").GetComponent<diaryController>().diaryOpen);
            Click("diaryStory/diarystory1/diaryWordkey");
            Assert.Equal("key", Scene.Text("searchButtonTerm1Text"));
            Click("Browser/SearchScreen/searchButtonTerm2");
            Click("diaryStory/diarystory1/diaryWordann");
            Assert.Equal("Ann", Scene.Text("searchButtonTerm2Text"));
            Click("Browser/SearchScreen/searchButtonSearch");

            Assert.True(Shown("Wiki"));
            Assert.False(Shown("SearchScreen"));
            Assert.Contains("Elm Street", Scene.Text("wikiName"));
            Assert.Contains("lives at number 12", Scene.Text("wikiText"));
            Assert.Equal("http://www.clickopaedia.com/Elm-Street", Scene.Text("dirBar"));
            // A successful search sets the story variable "searched" to the string "true".
            Assert.Equal("true", main.@object.getVar("searched", story1));
        }

        [Fact]
        public void Keywords_open_their_own_page_and_a_keyword_without_one_shows_no_results()
        {
            Desk();
            // A single keyword with a page of its own opens that page directly: ann opens her
            // phone guide entry.
            Search("ann");
            Assert.True(Shown("PhoneGuide"));
            Assert.Equal("Ann Lee", Scene.Text("phoneGuideName"));
            Assert.Equal("12 Elm Street", Scene.Text("phoneGuideAddress"));

            Click("Browser/bar/home");
            Search("key", "lamp");
            Assert.True(Shown("Maps"));
            // Key and lamp together lead to the Maps page, with the place name at font size 60.
            Assert.Equal(("Elm Street", 60f), (Scene.Text("mapsText"), main.getObject("mapsText").GetComponent<TMPro.TextMeshPro>().fontSize));
            Assert.Equal("elmStreetMap", main.getObject("mapsImage").GetComponent<SpriteRenderer>().sprite.name);

            Click("Browser/bar/home");
            // Both terms are cleared before lamp is picked alone, so the search has one term and
            // no page to open.
            Click("Browser/SearchScreen/searchButtonRemoveTerms");
            Click("Browser/SearchScreen/searchButtonTerm1");
            Click("diaryStory/diarystory1/diaryWordlamp");
            browser.enterPressed();                            // Enter searches as the button does
            Assert.True(Shown("SearchScreen"));
            // With no page found, the browser stays on the search screen and shows the no-results
            // object.
            Assert.True(Shown("searchButtonTermNoResults"));
            Assert.False(Shown("PhoneGuide"));
        }

        [Fact]
        public void Back_forward_and_home_walk_the_history_and_show_the_buttons_state()
        {
            Desk();
            var back = GameObject.Find("Browser/bar/back").GetComponent<SpriteRenderer>();
            var next = GameObject.Find("Browser/bar/next").GetComponent<SpriteRenderer>();
            // After these steps the history holds PhoneGuide, SearchScreen (opened by home) and
            // Wiki, and Wiki is current.
            Search("ann");
            Click("Browser/bar/home");
            Search("key", "ann");
            // At the newest page the test expects the back renderer to be off and next to be drawn
            // with its nextOff sprite.
            Assert.True(back.enabled == false && next.enabled && next.sprite.name == "nextOff");

            Click("Browser/bar/back");
            Assert.True(Shown("SearchScreen") && !Shown("Wiki"));
            Click("Browser/bar/back");
            Assert.True(Shown("PhoneGuide"));
            // At the oldest page the flags are reversed: the back renderer is on and next is off.
            Assert.True(back.enabled && !next.enabled);
            Click("Browser/bar/back");                  // nothing behind the first page
            Click("Browser/bar/next");
            Assert.True(Shown("SearchScreen") && !Shown("PhoneGuide"));
            Click("Browser/bar/next");
            Assert.True(Shown("Wiki"));
            Assert.True(next.enabled && !back.enabled);

            Click("Browser/bar/back");
            Click("Browser/bar/back");
            Click("Browser/bar/back");                  // a back with nothing behind keeps the next page recorded
            Click("Browser/bar/home");
            Assert.True(next.enabled, "opening a page drops the entries ahead");
            // Home from PhoneGuide leaves the history as PhoneGuide, SearchScreen, so back returns
            // to PhoneGuide.
            Click("Browser/bar/back");
            Assert.True(Shown("PhoneGuide"));
        }

        [Fact]
        public void A_shop_search_entry_opens_the_shop_on_its_items_section()
        {
            Desk();
            // SearchResults is activated so that GameObject.Find, used by Click, can reach the
            // entry under it.
            main.getObject("SearchResults").SetActive(true);
            var entry = Scene.Add<searchEntryClick>("Browser/SearchResults/entry1");
            entry.type = "shop";
            // The id "home/herbicide" holds a section and an item; the shop opens on the section,
            // home, and the bar shows its category address.
            entry.data = new Hashtable { ["id"] = "home/herbicide" };
            // A shop entry opens the Shop page itself rather than a page of results.
            Click("Browser/SearchResults/entry1");

            Assert.True(Shown("Shop"));
            Assert.Equal("http://www.proowlmart.com/category/home", Scene.Text("dirBar"));
            Assert.Equal("Flowers", Scene.Text("Browser/Shop/shopItemList1/shopItemListName"));
            Assert.Equal("12$", Scene.Text("Browser/Shop/shopItemList4/shopItemListPrice"));
            // Find returns null for a missing or inactive object, and Unity's bool conversion
            // turns that into false, so slot 2 is expected hidden in the home section.
            Assert.False(GameObject.Find("Browser/Shop/shopItemList2"));
        }

        [Fact]
        public void Search_entries_open_news_profile_and_web_pages()
        {
            Desk();
            main.getObject("SearchResults").SetActive(true);
            foreach (var (type, data) in new[]
            {
                ("new", new Hashtable { ["title"] = "Lamp fixed", ["subtitle"] = "At last", ["text"] = "The [lamp] works.", ["source"] = "Daily", ["image"] = "browser/lamp", ["storyController"] = story1 }),
                ("metayou", new Hashtable { ["name"] = "Ann Lee", ["status"] = "Lost my key", ["phone"] = "555-0100", ["job"] = "Teacher", ["email"] = "ann@elmstreet.example", ["image"] = "browser/ann",
                    ["posts"] = new UnityScript.Lang.Array(new Hashtable { ["text"] = "Sad day.", ["image"] = "browser/post" }) }),
                ("web", new Hashtable { ["url"] = "http://lamps.example", ["struct"] = new UnityScript.Lang.Array(
                    new Hashtable { ["image"] = "browser/logo", ["pos"] = new Hashtable { ["x"] = 1, ["y"] = 2, ["z"] = 0 }, ["scale"] = new Hashtable { ["x"] = 50, ["y"] = 50 } },
                    new Hashtable { ["text"] = "Lamps since 1950", ["pos"] = new Hashtable { ["x"] = 0, ["y"] = 0, ["z"] = 0 }, ["size"] = 20,
                        ["wrap"] = new Hashtable { ["width"] = 30, ["height"] = 5 }, ["color"] = new Hashtable { ["r"] = 255, ["g"] = 0, ["b"] = 0 }, ["alignment"] = "center", ["verticalAlignment"] = "top" }) }),
            })
            {
                // Each entry object is named after its type, so the clicks below can find it by
                // that name.
                var entry = Scene.Add<searchEntryClick>("Browser/SearchResults/" + type);
                (entry.type, entry.data) = (type, data);
            }

            Click("Browser/SearchResults/new");
            Assert.True(Shown("News"));
            Assert.Contains("Lamp fixed", Scene.Text("newAllText"));
            Assert.Contains("works.", Scene.Text("newAllText"));
            Assert.Equal("Source: Daily", Scene.Text("newSource"));
            Assert.Equal("lamp", main.getObject("newImage").GetComponent<SpriteRenderer>().sprite.name);

            // SearchResults is activated again before each entry click so that Find can reach the
            // entry.
            main.getObject("SearchResults").SetActive(true);
            Click("Browser/SearchResults/metayou");
            Assert.True(Shown("Metayou") && !Shown("News"));
            Assert.Equal(("Ann Lee", "Lost my key", "Sad day."), (Scene.Text("metayouName"), Scene.Text("metayouStatus"), Scene.Text("tplmetayouPublish1/metayouPublishText")));
            // The profile address is built from the name, with its space turned into a hyphen.
            Assert.Equal("http://www.meetau.com/profile/Ann-Lee", Scene.Text("dirBar"));

            main.getObject("SearchResults").SetActive(true);
            Click("Browser/SearchResults/web");
            var web = main.getObject("Web").transform;
            Assert.True(Shown("Web"));
            // The image's scale of 50 becomes a local scale of 0.5, one hundredth of the given
            // value.
            Assert.Equal(("logo", 0.5f), (web.GetChild(0).GetComponent<SpriteRenderer>().sprite.name, web.GetChild(0).localScale.x));
            // A text element is found by its text, which becomes the object's name.
            var text = web.Find("Lamps since 1950").GetComponent<TMPro.TextMeshPro>();
            // Alignment "center" with verticalAlignment "top" is expected to give
            // TextAlignmentOptions.Top, and the colour 255, 0, 0 to give Color.red, so channels
            // are read on a 0-255 scale.
            Assert.Equal(("Lamps since 1950", TMPro.TextAlignmentOptions.Top, Color.red), (text.text, text.alignment, text.color));
        }

        /// <summary>Opens the shop, the section and the item in slot n, and chooses the address keyword from the diary.</summary>
        static popUpBuyButton ShowItem(string section, int slot, string address)
        {
            // open("shop") switches the browser straight to the shop, with no search.
            browser.open("shop");
            // The section is found by its child name under shopSections, the same string Desk gave
            // it as sectionId.
            EngineHost.Click(main.getObject("shopSections").transform.Find(section).gameObject);
            Click("Browser/Shop/shopItemList" + slot + "/shopItemListBuyButton");
            if (address != null)
            {
                Click("Browser/Shop/shopPopUp/shopPopUpAddressBg");
                Click("diaryStory/diarystory1/diaryWord" + address);
            }
            // Returns the pop-up buy button so the caller decides when to click it.
            return main.getObject("shopPopUpBuy").GetComponent<popUpBuyButton>();
        }

        /// <summary>
        /// FirstOrDefault gives null when no queued event matches, which Assert.NotNull then
        /// reports.
        /// </summary>
        static Hashtable Future(string type, string id) =>
            main.@object.events.getFutureEvents().Cast<Hashtable>().FirstOrDefault(e => (string)e["type"] == type && (string)e["id"] == id);

        [Fact]
        public void Buying_an_item_for_a_diary_address_pays_it_and_runs_the_storys_gift_events()
        {
            Desk();
            browser.open("shop");
            Assert.True(Shown("Shop"));
            Assert.Equal("Radio", Scene.Text("Browser/Shop/shopItemList1/shopItemListName"));
            Click("Browser/Shop/shopItemList1/shopItemListBuyButton");
            Assert.True(Shown("shopPopUp"));
            Assert.Equal("Radio", Scene.Text("Browser/Shop/shopPopUp/shopPopUpName"));
            Assert.Equal("15$", Scene.Text("Browser/Shop/shopPopUp/shopPopUpPrice"));
            var buy = main.getObject("shopPopUpBuy");
            // The buy button shows buyOff until an address is chosen.
            Assert.Equal("buyOff", buy.GetComponent<SpriteRenderer>().sprite.name);

            Click("Browser/Shop/shopPopUp/shopPopUpAddressBg");
            Click("diaryStory/diarystory1/diaryWordelmStreet");
            // Choosing the elmStreet diary word fills the address with the story's text for it and
            // shows the pre-buy block.
            Assert.Equal("12 Elm Street", Scene.Text("shopPopUpAddress"));
            Assert.True(Shown("shopPreBuy"));
            Assert.Equal("buyOn", buy.GetComponent<SpriteRenderer>().sprite.name);

            EngineHost.Click(buy);
            // 100 - 15 = 85, in money and in its label alike.
            Assert.Equal(85f, main.money);
            Assert.Equal("$85", Scene.Text("moneyText"));
            Assert.Equal("-$15", Scene.Text("tplbankEntry1/bankEntryQuantity"));
            // The story has a gift event for the radio, queued as a future giftThanks email.
            Assert.NotNull(Future("addEmail", "giftThanks"));
            Assert.False(Shown("shopPopUp"));
            Assert.True(Shown("shopConfirmation"));
            Assert.Equal("The radio will be delivered to the address you chose.", Scene.Text("shopPopUpText"));
        }

        [Fact]
        public void A_daytime_delivery_after_an_evening_one_comes_two_hours_later_the_same_day()
        {
            Desk();
            Reg("Browser/buyPopUp/buyPopUpDirs");
            Reg("tplbuyPopUpDir", typeof(TMPro.TextMeshPro), typeof(BoxCollider), typeof(shopPupUpDirection));
            var link = Reg("shopBuyLink", typeof(BoxCollider), typeof(shopLinkInterface)).GetComponent<shopLinkInterface>();
            (link.type, link.data) = ("buy", new Hashtable { ["id"] = "radio" });
            // The keyword is added to the story's list so the buy pop-up has an address to offer.
            story1.getKeywords().Add(new Hashtable { ["id"] = "elmStreet" });   // the address found in the diary
            // Sets day, hour and minutes and the matching time, buys through the link, picks the
            // first address, and returns how many hours after now the thanks email is queued.
            float Buy(int hour)
            {
                (main.day, main.hour, main.minutes) = (1, hour, 0);
                main.time = main.dayConstant + hour * main.hourConstant;
                EngineHost.Click(link.gameObject);
                EngineHost.Click(main.getObject("buyPopUpDirs").transform.GetChild(0).gameObject);
                // Last picks the newest giftThanks, because the one queued by an earlier call is
                // still in the future list.
                var queued = main.@object.events.getFutureEvents().Cast<Hashtable>().Last(e => (string)e["id"] == "giftThanks");
                // startTime is stored boxed, so it is unboxed with the Boo runtime before the
                // current time is subtracted.
                return (Boo.Lang.Runtime.RuntimeServices.UnboxInt32(queued["startTime"]) - main.time) / main.hourConstant;
            }
            Assert.InRange(Buy(19), 14, 14.5f);                  // 09:06 the next day (mails get ".10")
            Assert.InRange(Buy(10), 2, 2.5f);                    // 12:06 the same day
            // The buy pop-up is closed once a purchase through the link is done.
            Assert.False(main.getObject("buyPopUp").activeSelf);
        }

        [Fact]
        public void Buying_is_refused_without_an_address_money_or_stock()
        {
            Desk();
            var buy = ShowItem("soundVision", 1, null);      // radio, 15$
            EngineHost.Click(buy.gameObject);
            // Buying without an address shows the reminder in the address field and spends
            // nothing.
            Assert.Equal("Choose an address first.", Scene.Text("shopPopUpAddress"));
            main.money = 10;                                   // spent while the pop-up was open
            EngineHost.Click(buy.gameObject);
            Assert.Equal("You don't have enough money.", Scene.Text("shopPopUpNotAvailable"));
            // With too little money the buy button is swapped for its disabled version, and money
            // stays at 10.
            Assert.True(!Shown("shopPopUpBuy") && Shown("shopPopUpBuyDisable"));
            Assert.Equal(10f, main.money);
            Assert.False(Shown("shopConfirmation"));

            ShowItem("soundVision", 2, null);                  // headphones, 25$
            // Opening the headphones with 10 money shows the message at once, before any click.
            Assert.Equal("You don't have enough money.", Scene.Text("shopPopUpNotAvailable"));
            Assert.False(Shown("shopPopUpBuy"));
            main.money = 100;
            ShowItem("home", 4, null);                         // herbicide, none in stock
            // Herbicide is out of stock, so "Not available" replaces the buy button even with 100
            // money.
            Assert.Equal("Not available", Scene.Text("shopPopUpNotAvailable"));
            Assert.True(!Shown("shopPopUpBuy") && Shown("shopPopUpBuyDisable"));
        }

        [Fact]
        public void A_gift_the_story_has_no_events_for_gets_the_default_buy_email_and_default_events()
        {
            Desk();
            // Flowers cost 10$, which the 90 below reflects (100 - 10).
            var buy = ShowItem("home", 1, "elmStreet");    // flowers
            EngineHost.Click(buy.gameObject);

            Assert.Equal(90f, main.money);
            // The story has no event for flowers, so the purchase falls back to the defaultBuy
            // email.
            var mail = Future("addEmail", "defaultBuy");
            // The item replacement holds a text key and the shown name, joined by "~".
            Assert.Equal("shop_flowers~Flowers", ((Hashtable)mail["replace"])["item"]);
            Assert.Equal("wrong gift sent with the email", ((Hashtable)((UnityScript.Lang.Array)mail["events"])[0])["string"]);
            Assert.Equal("true", main.@object.getVar("wrongGift", story1));
            // A wrong gift adds to main.badShopping, which is 1 after this single purchase.
            Assert.Equal(1, main.badShopping);
            // Unlike the gift case, the confirmation tells the player to expect a confirmation
            // email.
            Assert.Equal("You will get a confirmation email.", Scene.Text("shopPopUpText"));
        }
    }
}

/*
 * Runs an in-game web browser app. It shows one page type at a time (profile, phone guide, news,
 * generated web page, wiki, map, shop or search screen) by switching page root objects on and off,
 * and fills each page from a Hashtable of page data. A search takes one or two diary keywords,
 * looks them up in the story's keyword table, and sends the first result through openSearchResults
 * to the matching open* method. Most open* methods record their data in a back/forward history
 * unless goBack or goForward has just set a one-shot skip flag. Shop pages are rebuilt from
 * shop.json on every visit, and three flags override item availability; collectData and setData
 * save two of those flags.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Start caches only the page roots. Every other widget is fetched by its scene name through
/// main.getObject each time it is used.
/// </summary>
[Serializable]
public class BrowserController : AppController
{
    /// <summary>
    /// Page root objects, cached by Start. closeAll deactivates all of them, and each open* method
    /// then activates the one it shows.
    /// </summary>
    private GameObject metayou;

    private GameObject phone;

    private GameObject searchResults;

    private GameObject searchScreen;

    private GameObject news;

    private GameObject web;

    private GameObject wiki;

    private GameObject shop;

    private GameObject map;

    /// <summary>
    /// Back/forward history. Each element is the Hashtable passed to an open* method, tagged with a
    /// "tabType" key by addToHistory. The elements are the callers' own Hashtables, so later
    /// changes to them show up when the page is reopened.
    /// </summary>
    private Array history;

    /// <summary>
    /// Index of the current entry in history. It is 0 both for an empty history and for the first
    /// entry, which is why the checks below also compare it against the length.
    /// </summary>
    private int historyPointer;

    /// <summary>
    /// One-shot skip flag. goBack and goForward clear it, and the next addToHistory call sets it
    /// back to true and returns without recording anything.
    /// </summary>
    private bool mustAddToHistory = true;

    /// <summary>
    /// The search slot (1 or 2) the diary is filling. openDiaryTerm sets it and keywordCallbak
    /// reads it.
    /// </summary>
    private int termSelected;

    /// <summary>
    /// First and second search keywords. A search needs term1kw, and it becomes a two-term search
    /// when term2kw is also set.
    /// </summary>
    private keywordInterface term1kw;

    private keywordInterface term2kw;

    private browserButtonInterface nextButton;

    private browserButtonInterface backButton;

    /// <summary>
    /// Shop availability overrides, applied whenever shop data is read. herbicide true forces the
    /// herbicide item to "high", nolopaine false forces the analgesic to "none", and tequila false
    /// forces tequila to "restock". tequila is not part of collectData or setData, so it keeps its
    /// initial true unless disableTequila runs.
    /// </summary>
    private bool herbicide = false;

    private bool nolopaine = true;

    private bool tequila = true;

    /// <summary>
    /// Count of search attempts, raised by openSearchTerms whether or not anything is found. While
    /// busquedaDoble is false, a count above 6 adds a trailing " + " to the term label, and a count
    /// above 12 lets Update blink it.
    /// </summary>
    private int busquedasRealizadas = 0;

    /// <summary>
    /// Countdown in seconds for the Update blink. It starts at 0.3, so the first toggle comes
    /// sooner, and is reset to 0.5 after every toggle.
    /// </summary>
    private float tiempoEspera = 0.3f;

    /// <summary>
    /// The blink phase Update shows next: true appends a bold plus to the first term, false shows
    /// the term alone.
    /// </summary>
    private bool tiempoEsperaTipo = true;

    /// <summary>
    /// True while the pointer is over a keyword on the search screen (set by searchScreenOver).
    /// Update does not blink meanwhile, so the hover preview is not overwritten.
    /// </summary>
    private bool tiempoEsperaOver = false;

    /// <summary>
    /// Set once a two-term search is attempted. Nothing in this class clears it, so from then on
    /// neither the " + " hint nor the blink appears.
    /// </summary>
    private bool busquedaDoble = false;

    /// <summary>
    /// Set when the search screen opens while the browser app is not yet installed. Update then
    /// plays the key sound once the installer is no longer in the "installing" state.
    /// </summary>
    private bool waitFinishInstall = false;

    /// <summary>
    /// Static, so all instances share it; set to true when a search finds no results.
    /// </summary>
    [NonSerialized] public static bool recentlySearch = false;

    /// <summary>
    /// Truth test used for every optional Hashtable field in this class. A missing Hashtable key
    /// reads as null, so this helper decides which page fields count as present everywhere.
    /// </summary>
    private static bool isSet(object value)
    {
        return Boo.Lang.Runtime.RuntimeServices.ToBool(value);
    }

    /// <summary>
    /// Save snapshot: only the herbicide and nolopaine flags are stored, as boxed booleans.
    /// </summary>
    public override Hashtable collectData()
    {

        var data = new Hashtable();
        data["herbicide"] = this.herbicide;
        data["nolopaine"] = this.nolopaine;
        return data;

    }

    /// <summary>
    /// Both keys must be present, because unboxing a missing (null) entry to Boolean throws. Only
    /// the fields change here; shop widgets already on screen are not refreshed.
    /// </summary>
    public override void setData(Hashtable d)
    {

        this.herbicide = (Boolean)d["herbicide"];
        this.nolopaine = (Boolean)d["nolopaine"];

    }

    /// <summary>
    /// Called when a word is added to a story. It restarts the text controllers of whichever page
    /// is showing. Pages are tested in a fixed order and the first active one ends the method; the
    /// shop, search screen and search results pages have no branch, so nothing is restarted there.
    /// </summary>
    public override void wordAdded(storyController sc)
    {
        if (this.metayou.activeInHierarchy)
        {
            ((TextController)main.getObject("Metayou/metayouName").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("Metayou/metayouStatus").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("Metayou/metayouPhone").GetComponent(typeof(TextController))).restart();
            return;
        }

        if (this.phone.activeInHierarchy)
        {
            ((TextController)main.getObject("PhoneGuide/phoneGuideName").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("PhoneGuide/phoneGuideAddress").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("PhoneGuide/phoneGuidePhone").GetComponent(typeof(TextController))).restart();
            return;
        }

        if (this.news.activeInHierarchy)
        {
            ((TextController)main.getObject("News/newAllText").GetComponent(typeof(TextController))).restart();
            return;
        }

        // The generated web page has no fixed widgets, so every direct child that carries a
        // TextController (as openWeb builds them) is restarted. Image and animation children are
        // passed over.
        if (this.web.activeInHierarchy)
        {
            for (int i = 0; i < this.web.transform.childCount; i++)
            {
                var obj = this.web.transform.GetChild(i).gameObject;
                if (obj.GetComponent(typeof(TextController)))
                {
                    ((TextController)(obj.GetComponent(typeof(TextController)))).restart();
                }

            }

            return;
        }

        if (this.wiki.activeInHierarchy)
        {
            ((TextController)main.getObject("Wiki/wikiName").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("Wiki/wikiCategory").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("Wiki/wikiDataField1").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("Wiki/wikiDataField2").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("Wiki/wikiDataField3").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("Wiki/wikiDataField4").GetComponent(typeof(TextController))).restart();
            ((TextController)main.getObject("Wiki/wikiText").GetComponent(typeof(TextController))).restart();
            return;
        }

        if (this.map.activeInHierarchy)
        {
            ((TextController)main.getObject("Maps/mapsText").GetComponent(typeof(TextController))).restart();
            return;
        }

    }

    /// <summary>
    /// Restores tequila stock. The shop screen is touched only when slot 2's buy button exists and
    /// holds the item whose "id" is "tequila". In that case the slot's sprite becomes the shared
    /// "high" sprite, the item is marked "high", and hideItem closes the item pop-up. The flag is
    /// stored either way, so later shop reads stop forcing "restock".
    /// </summary>
    public override void enableTequila()
    {
        this.tequila = true;
        // A GameObject converts to false when getObject returns nothing or a destroyed object, so
        // this check guards the whole update.
        if ((Boolean)main.getObject("shopItemList2/shopItemListBuyButton"))
        {
            var shopItem = ((buyButtonInterface)main.getObject("shopItemList2/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).getItem();
            // shopCategory writes each displayed item's key into its "id" field, and that is the
            // value compared here.
            if ((shopItem["id"] as string) == "tequila")
            {
                ((SpriteRenderer)main.getObject("shopItemList2/shopItemAvailability").GetComponent(
                                     typeof(SpriteRenderer))).sprite =
                    ((shopAvailabilityInterface)main.getObject("shopItemAvailability").GetComponent(
                        typeof(shopAvailabilityInterface))).high;
                var item = ((buyButtonInterface)main.getObject("shopItemList2/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).item;
                shopItem["availability"] = "high";
                ((buyButtonInterface)main.getObject("shopItemList2/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).item = item;
                ((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).hideItem();
            }

        }

    }

    /// <summary>
    /// Mirror of enableTequila. It marks slot 2's tequila item as "restock" with the shared low
    /// sprite. The cleared flag makes getShopItem and shopCategory report "restock" from now on.
    /// </summary>
    public override void disableTequila()
    {
        this.tequila = false;
        if ((Boolean)main.getObject("shopItemList2/shopItemListBuyButton"))
        {
            var shopItem = ((buyButtonInterface)main.getObject("shopItemList2/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).getItem();
            if ((shopItem["id"] as string) == "tequila")
            {
                ((SpriteRenderer)main.getObject("shopItemList2/shopItemAvailability").GetComponent(
                                     typeof(SpriteRenderer))).sprite =
                    ((shopAvailabilityInterface)main.getObject("shopItemAvailability").GetComponent(
                        typeof(shopAvailabilityInterface))).low;
                var item = ((buyButtonInterface)main.getObject("shopItemList2/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).item;
                shopItem["availability"] = "restock";
                ((buyButtonInterface)main.getObject("shopItemList2/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).item = item;
                ((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).hideItem();
            }

        }

    }

    /// <summary>
    /// Shows a page address in the address bar after reducing it to a slug. Worked example: "Peña
    /// [a] news, 'x'" becomes "Peña-[a]-news,-'x'" once spaces turn into hyphens. Removing the
    /// bracketed group gives "Peña--news,-'x'". Dropping quotes and commas gives "Peña--news-x",
    /// and turning "ñ" into "n" gives "Pena--news-x".
    /// </summary>
    private void setBarText(string t)
    {
        // Spaces are replaced before brackets are removed, so the hyphens around a bracketed group
        // remain and end up doubled, as in the example above.
        t = t.Replace(" "[0], "-"[0]);
        var pattern = "\\[(.*?)\\]";
        // The lazy pattern matches the shortest bracketed group, including an empty "[]". Each
        // pass removes every copy of the matched text, and the loop ends when no group is left. A
        // "[" with no closing "]" never matches and stays in the text.
        while (true)
        {
            var match = System.Text.RegularExpressions.Regex.Match(t, pattern);
            if (!match.Success)
            {
                break;
            }

            t = t.Replace(match.Value, string.Empty);
        }

        t = t.Replace("\"", string.Empty);
        t = t.Replace("'", string.Empty);
        t = t.Replace(",", string.Empty);
        t = t.Replace("ñ", "n");

        ((TextMeshPro)main.getObject("dirBar").GetComponent(typeof(TextMeshPro))).text = t;
    }

    /// <summary>
    /// Same steps as enableTequila, but for slot 4 and the "herbicide" id. When that slot exists
    /// and holds the item, its sprite and availability are set to "high".
    /// </summary>
    public override void activateHerbicide()
    {
        this.herbicide = true;

        if ((Boolean)main.getObject("shopItemList4/shopItemListBuyButton"))
        {
            var shopItem = ((buyButtonInterface)main.getObject("shopItemList4/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).getItem();
            if ((shopItem["id"] as string) == "herbicide")
            {
                ((SpriteRenderer)main.getObject("shopItemList4/shopItemAvailability").GetComponent(
                                     typeof(SpriteRenderer))).sprite =
                    ((shopAvailabilityInterface)main.getObject("shopItemAvailability").GetComponent(
                        typeof(shopAvailabilityInterface))).high;
                var item = ((buyButtonInterface)main.getObject("shopItemList4/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).item;
                shopItem["availability"] = "high";
                ((buyButtonInterface)main.getObject("shopItemList4/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).item = item;
                ((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).hideItem();
            }

        }

    }

    /// <summary>
    /// Slot 1 is updated directly, whatever item it holds. It gets the shared "none" sprite and its
    /// item is marked "none". The flag makes later shop reads report the analgesic as "none".
    /// </summary>
    public override void disableNolopaine()
    {
        this.nolopaine = false;

        ((SpriteRenderer)main.getObject("shopItemList1/shopItemAvailability").GetComponent(
                             typeof(SpriteRenderer))).sprite =
            ((shopAvailabilityInterface)main.getObject("shopItemAvailability").GetComponent(
                typeof(shopAvailabilityInterface))).none;
        var item = ((buyButtonInterface)main.getObject("shopItemList1/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).item;
        item["availability"] = "none";
        ((buyButtonInterface)main.getObject("shopItemList1/shopItemListBuyButton").GetComponent(typeof(buyButtonInterface))).item = item;
    }

    /// <summary>
    /// The skip flag is set only once there is an entry to go back to, so the page reopened here is
    /// not recorded again.
    /// </summary>
    public override void goBack()
    {
        // At the first entry, or with an empty history, there is nothing behind. The call then
        // does nothing and leaves the skip flag untouched.
        if (this.historyPointer == 0)
        {
            return;
        }

        this.mustAddToHistory = false;
        // The pointer moves before the entry is read, so the page shown is the one behind the
        // current one. For example, pointer 3 of entries 0..4 reopens entry 2 and leaves entries 3
        // and 4 for goForward.
        this.historyPointer--;
        var i = (Hashtable)this.history[this.historyPointer];
        // The tags compared here are the names each open* method gives to addToHistory, for
        // example "new" for news and "guide" for the phone guide.
        if (i["tabType"] == "metayou")
        {
            this.openMetayou(i);
        }

        if (i["tabType"] == "new")
        {
            this.openNew(i);
        }

        if (i["tabType"] == "guide")
        {
            this.openPhoneGuide(i);
        }

        if (i["tabType"] == "searchResults")
        {
            this.openSearchResults(i);
        }

        if (i["tabType"] == "searchScreen")
        {
            this.openSearchScreen();
        }

        if (i["tabType"] == "wiki")
        {
            this.openWiki(i);
        }

        if (i["tabType"] == "shop")
        {
            this.openShop(i);
        }

        if (i["tabType"] == "map")
        {
            this.openMap(i);
        }

        this.updateHistoryButtons();
    }

    public override void goForward()
    {
        // An empty history (length - 1 is -1) has nothing ahead either.
        if (this.historyPointer >= this.history.length - 1)
        {
            return;
        }

        // Same skip-then-move order as goBack. For example, pointer 1 of entries 0..3 reopens
        // entry 2 without adding an entry, so entry 3 stays reachable.
        this.mustAddToHistory = false;
        this.historyPointer++;
        var i = (Hashtable)this.history[this.historyPointer];
        if (i["tabType"] == "metayou")
        {
            this.openMetayou(i);
        }

        if (i["tabType"] == "new")
        {
            this.openNew(i);
        }

        if (i["tabType"] == "guide")
        {
            this.openPhoneGuide(i);
        }

        if (i["tabType"] == "searchResults")
        {
            this.openSearchResults(i);
        }

        if (i["tabType"] == "searchScreen")
        {
            this.openSearchScreen();
        }

        if (i["tabType"] == "wiki")
        {
            this.openWiki(i);
        }

        if (i["tabType"] == "shop")
        {
            this.openShop(i);
        }

        if (i["tabType"] == "map")
        {
            this.openMap(i);
        }

        this.updateHistoryButtons();
    }

    /// <summary>
    /// The back and forward buttons show whether there is an entry behind or ahead of the pointer.
    /// </summary>
    private void updateHistoryButtons()
    {
        // A missing Unity object tests false, so when either button was not found in Start,
        // neither button is changed.
        if (!this.backButton || !this.nextButton)
        {
            return;
        }

        if (this.historyPointer > 0)
        {
            this.backButton.setActive();
        }
        else
        {
            this.backButton.setDesactive();
        }

        // Example: with 3 entries and pointer 2 the next button is disabled, because 2 < 2 fails;
        // with pointer 1 it is enabled.
        if (this.historyPointer < this.history.length - 1)
        {
            this.nextButton.setActive();
        }
        else
        {
            this.nextButton.setDesactive();
        }
    }

    /// <summary>
    /// Records a visited page. The tag is written into the caller's own Hashtable before that same
    /// Hashtable is stored.
    /// </summary>
    private void addToHistory(string tabType, Hashtable data)
    {
        // The skip flag is consumed before the null check, so a skipped navigation resets the flag
        // even when data is null.
        if (!this.mustAddToHistory)
        {
            this.mustAddToHistory = true;
            return;
        }

        // A null page is not recorded, and the pointer and buttons stay as they were.
        if (data == null)
        {
            return;
        }

        data["tabType"] = tabType;
        // Opening a page from the middle of the history drops every entry ahead of it. With 5
        // entries and pointer 2, index 3 is removed twice (old entries 3 and 4), leaving 3
        // entries. The new page then becomes entry 3 and the pointer moves to 3.
        if (this.historyPointer < this.history.length - 1)
        {
            while (this.history.length > this.historyPointer + 1)
            {
                this.history.RemoveAt(this.historyPointer + 1);
            }

        }

        this.history.Add(data);
        this.historyPointer = this.history.length - 1;
        this.updateHistoryButtons();
    }

    /// <summary>
    /// Caches the page roots by scene name and creates the empty history. Start must therefore run
    /// before any open*, goBack, goForward or closeAll call.
    /// </summary>
    public override void Start()
    {
        var buyPopUpDirs = main.getObject("buyPopUpDirs");
        this.metayou = main.getObject("Metayou");
        this.phone = main.getObject("PhoneGuide");
        this.searchResults = main.getObject("SearchResults");
        this.searchScreen = main.getObject("SearchScreen");
        this.news = main.getObject("News");
        this.web = main.getObject("Web");
        this.wiki = main.getObject("Wiki");
        this.shop = main.getObject("Shop");
        this.map = main.getObject("Maps");
        this.history = new Array();
        // The true argument includes inactive children, so the back and next buttons are found
        // even when hidden at startup. If two buttons share a type, the one found later wins.
        foreach (browserButtonInterface button in this.GetComponentsInChildren(typeof(browserButtonInterface), true))
        {
            if (button.type == "back")
            {
                this.backButton = button;
            }

            if (button.type == "next")
            {
                this.nextButton = button;
            }
        }

        // The browser opens on the search screen with the no-results message hidden. This first
        // screen is not added to the history.
        this.closeAll();
        this.searchScreen.SetActive(true);
        main.getObject("searchButtonTermNoResults").SetActive(false);
    }

    /// <summary>
    /// Hides every page root. The open* methods call this before activating their own page, so
    /// earlier pages do not stay visible underneath.
    /// </summary>
    public override void closeAll()
    {
        this.metayou.SetActive(false);
        this.phone.SetActive(false);
        this.searchResults.SetActive(false);
        this.searchScreen.SetActive(false);
        this.news.SetActive(false);
        this.web.SetActive(false);
        this.wiki.SetActive(false);
        this.shop.SetActive(false);
        this.map.SetActive(false);
    }

    /// <summary>
    /// Profile page. The fields "name", "status", "phone", "job" and "email" go to text controllers
    /// along with the page's storyController. "image" sets the portrait, which is cleared when the
    /// field is absent. "posts" fill numbered post templates, and "callback", an Action, runs last.
    /// </summary>
    public override void openMetayou(Hashtable data)
    {
        this.addToHistory("metayou", data);
        this.closeAll();
        this.metayou.SetActive(true);
        this.setBarText("http://www.meetau.com/profile/" + main.@object.getString((string)data["name"]));
        ((TextController)main.getObject("metayouName").GetComponent(typeof(TextController))).setText(
            data["name"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("metayouStatus").GetComponent(typeof(TextController))).setText(
            data["status"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("metayouPhone").GetComponent(typeof(TextController))).setText(
            data["phone"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("metayouJob").GetComponent(typeof(TextController))).setText(
            data["job"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("metayouEmail").GetComponent(typeof(TextController))).setText(
            data["email"] as string, data["storyController"] as storyController);
        // Sprites here are built with 1 pixel per unit and a centred pivot, so a texture is one
        // world unit per pixel before the renderer's own scale.
        var im = (SpriteRenderer)main.getObject("metayouImage").GetComponent(typeof(SpriteRenderer));
        if (isSet(data["image"]))
        {
            var texturePath = data["image"] as string;
            var texture = main.loadImage(texturePath);
            var rec = new Rect(0, 0, texture.width, texture.height);
            var s = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 1.0f);
            im.sprite = s;
        }
        else
        {

            im.sprite = null;

        }


        // Posts are placed by position in the array: the first goes to "tplmetayouPublish1", the
        // second to "tplmetayouPublish2", and so on. The array therefore must not be longer than
        // the number of templates in the scene. Each post must have an "image", because it is
        // loaded with no presence check. Templates beyond the array's length keep what they showed
        // before.
        if (isSet(data["posts"]))
        {
            var posts = data["posts"] as Array;
            var n = 0f;
            n = -95f;
            var p = 0;
            foreach (Hashtable post in posts)
            {
                var metaPostObj = main.getObject("tplmetayouPublish" + (p + 1));
                ((TextController)((GameObject)((metaPostObj.transform.Find("metayouPublishText"))).gameObject).GetComponent(typeof(TextController))).setText(
                    post["text"] as string, data["storyController"] as storyController);
                var texturePath = post["image"] as string;
                var texture = main.loadImage(texturePath);
                var rec = new Rect(0, 0, texture.width, texture.height);
                var im2obj = ((metaPostObj.transform.Find("metayouPublishImage"))).gameObject as GameObject;
                var im2 = (SpriteRenderer)im2obj.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
                var s = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 1.0f);
                im2.sprite = s;
                p++;
            }
        }

        // The callback runs after every widget is filled and after the history entry is recorded.
        if (isSet(data["callback"]))
        {
            var f = data["callback"] as Action;
            f();
        }
    }

    /// <summary>
    /// Wiki page. It sets the name, category, four data fields and body text. The optional header
    /// and bottom images decide which of three background variants shows.
    /// </summary>
    public override void openWiki(Hashtable data)
    {
        this.addToHistory("wiki", data);
        this.closeAll();
        this.wiki.SetActive(true);
        this.setBarText("http://www.clickopaedia.com/" + main.@object.getString((string)data["pageName"]));

        ((TextController)main.getObject("wikiName").GetComponent(typeof(TextController))).setText(
            data["pageName"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("wikiCategory").GetComponent(typeof(TextController))).setText(
            data["pageCategory"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("wikiDataField1").GetComponent(typeof(TextController))).setText(
            data["dataField1"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("wikiDataField2").GetComponent(typeof(TextController))).setText(
            data["dataField2"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("wikiDataField3").GetComponent(typeof(TextController))).setText(
            data["dataField3"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("wikiDataField4").GetComponent(typeof(TextController))).setText(
            data["dataField4"] as string, data["storyController"] as storyController);
        ((TextController)main.getObject("wikiText").GetComponent(typeof(TextController))).setText(
            data["pageText"] as string, data["storyController"] as storyController);
        // Background 3 is the default, and the image checks below can change it. With a header,
        // dataField1 and no bottom image, background 2 shows. With a header, no dataField1 and no
        // bottom image, background 1 shows. Any bottom image gives background 3, because that
        // block runs last.
        main.getObject("wikiBackground1").SetActive(false);
        main.getObject("wikiBackground2").SetActive(false);
        main.getObject("wikiBackground3").SetActive(true);

        if (isSet(data["imageHeader"]))
        {
            ((SpriteRenderer)main.getObject("wikiImageHeader").GetComponent(typeof(SpriteRenderer))).enabled = true;
            var texturePath = data["imageHeader"] as string;
            var texture = main.loadImage(texturePath);
            var rec = new Rect(0, 0, texture.width, texture.height);
            var s = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 1.0f);
            var obj = main.getObject("wikiImageHeader");
            ((SpriteRenderer)((GameObject)((GameObject)obj)).GetComponent(typeof(SpriteRenderer))).sprite = s;
            // Both axes of the image's local scale are set to 0.56, one component at a time,
            // because localScale returns a copy that has to be written back.
            var x = 0.56f;
            var g = obj.transform.localScale;
            g.x = x;
            obj.transform.localScale = g;
            x = 0.56f;
            g = obj.transform.localScale;
            g.y = x;
            obj.transform.localScale = g;

            if (isSet(data["dataField1"]))
            {
                main.getObject("wikiBackground1").SetActive(false);
                main.getObject("wikiBackground2").SetActive(true);
                main.getObject("wikiBackground3").SetActive(false);
            }
            else
            {
                main.getObject("wikiBackground1").SetActive(true);
                main.getObject("wikiBackground2").SetActive(false);
                main.getObject("wikiBackground3").SetActive(false);
            }
        }
        else
        {
            ((SpriteRenderer)main.getObject("wikiImageHeader").GetComponent(typeof(SpriteRenderer))).enabled = false;
        }

        if (isSet(data["imageBottom"]))
        {
            ((SpriteRenderer)main.getObject("wikiImageBottom").GetComponent(typeof(SpriteRenderer))).enabled = true;
            var texturePath = data["imageBottom"] as string;
            var texture = main.loadImage(texturePath);
            var rec = new Rect(0, 0, texture.width, texture.height);
            var s = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 1.0f);
            var obj = main.getObject("wikiImageBottom");
            ((SpriteRenderer)((GameObject)((GameObject)obj)).GetComponent(typeof(SpriteRenderer))).sprite = s;
            var x = 0.56f;
            var g = obj.transform.localScale;
            g.x = x;
            obj.transform.localScale = g;
            x = 0.56f;
            g = obj.transform.localScale;
            g.y = x;
            obj.transform.localScale = g;
            main.getObject("wikiBackground1").SetActive(false);
            main.getObject("wikiBackground2").SetActive(false);
            main.getObject("wikiBackground3").SetActive(true);
        }
        else
        {
            ((SpriteRenderer)main.getObject("wikiImageBottom").GetComponent(typeof(SpriteRenderer))).enabled = false;
        }
    }

    /// <summary>
    /// Map page. "text" feeds both the address bar and the caption. "size" sets the caption's font
    /// size, defaulting to 80 when absent. "image" is optional, and the image's scale is reset to
    /// 1.
    /// </summary>
    public override void openMap(Hashtable data)
    {
        this.addToHistory("map", data);
        this.closeAll();
        this.map.SetActive(true);
        this.setBarText("http://www.proowlplaces.com/" + main.@object.getString((string)data["text"]));
        // Convert.ToSingle accepts either a number or a numeric string, so both forms of "size"
        // work.
        if (isSet(data["size"]))
        {
            ((TextMeshPro)main.getObject("mapsText").GetComponent(typeof(TextMeshPro))).fontSize =
                Convert.ToSingle(data["size"]);
        }
        else
        {

            ((TextMeshPro)main.getObject("mapsText").GetComponent(typeof(TextMeshPro))).fontSize = 80;

        }


        ((TextController)main.getObject("mapsText").GetComponent(typeof(TextController))).setText(
            data["text"] as string,
            data["storyController"] as storyController);
        var im = main.getObject("mapsImage");
        if (isSet(data["image"]))
        {
            var texturePath = data["image"] as string;
            var texture = main.loadImage(texturePath);
            var rec = new Rect(0, 0, texture.width, texture.height);
            var s = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 1.0f);
            ((SpriteRenderer)im.GetComponent(typeof(SpriteRenderer))).sprite = s;
            var x = 1;
            var g = im.transform.localScale;
            g.x = x;
            im.transform.localScale = g;
            x = 1;
            g = im.transform.localScale;
            g.y = x;
            im.transform.localScale = g;
        }
        else
        {

            ((SpriteRenderer)im.GetComponent(typeof(SpriteRenderer))).sprite = null;

        }

    }

    /// <summary>
    /// News page. Title, subtitle and text each go through getString when present and become empty
    /// otherwise. They are then joined into one rich-text string for a single text controller.
    /// </summary>
    public override void openNew(Hashtable data)
    {
        this.addToHistory("new", data);
        this.closeAll();
        this.news.SetActive(true);
        this.setBarText("http://www.memoreal.com/" + main.@object.getString((string)data["title"]));
        var title = string.Empty;
        var subtitle = string.Empty;
        var text = string.Empty;
        if (!isSet(data["title"]))
        {
            title = string.Empty;
        }
        else
        {

            title = main.@object.getString((string)data["title"]);

        }


        if (!isSet(data["subtitle"]))
        {
            subtitle = string.Empty;
        }
        else
        {

            subtitle = main.@object.getString((string)data["subtitle"]);

        }


        if (!isSet(data["text"]))
        {
            text = string.Empty;
        }
        else
        {

            text = main.@object.getString((string)data["text"]);

        }


        // TextMeshPro size tags set the scale: title at 120, subtitle at 80 and body at 60, with
        // size-30 blank lines between. For title "T", no subtitle and body "B", the string is
        // "<size=120>T<size=30>\n\n<size=80><size=30>\n\n<size=60>B", so a missing subtitle still
        // leaves its spacing.
        var end = string.Empty;
        end = "<size=120>" + title + "<size=30>" + "\n\n";
        end = end + "<size=80>" + subtitle + "<size=30>" + "\n\n";
        end = end + "<size=60>" + text;

        ((TextController)main.getObject("newAllText").GetComponent(typeof(TextController))).setText(end,
            data["storyController"] as storyController);
        // The source line is the "newsSource" text, a colon and the source from getString. When
        // "source" is absent, newSource is not written and keeps its previous text.
        if (isSet(data["source"]))
        {
            ((TextController)main.getObject("newSource").GetComponent(typeof(TextController))).setText(
                main.@object.getString("browser", "newsSource") + ": " + main.@object.getString((string)data["source"]),
                data["storyController"] as storyController);
        }

        var im = main.getObject("newImage");
        if (isSet(data["image"]))
        {
            var texturePath = data["image"] as string;
            var texture = main.loadImage(texturePath);
            var rec = new Rect(0, 0, texture.width, texture.height);
            var s = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 1.0f);
            ((SpriteRenderer)im.GetComponent(typeof(SpriteRenderer))).sprite = s;
            var x = 1;
            var g = im.transform.localScale;
            g.x = x;
            im.transform.localScale = g;
            x = 1;
            g = im.transform.localScale;
            g.y = x;
            im.transform.localScale = g;
        }
        else
        {

            ((SpriteRenderer)im.GetComponent(typeof(SpriteRenderer))).sprite = null;

        }

    }

    /// <summary>
    /// Builds a free-form page from data["struct"], an array of element Hashtables. Existing
    /// children are destroyed first. Each element then becomes a new child: an image sprite, an
    /// instantiated animation object, a styled text, or a combination, placed by "pos" in local
    /// coordinates.
    /// </summary>
    public override void openWeb(Hashtable data)
    {
        this.addToHistory("web", data);
        this.closeAll();
        this.web.SetActive(true);
        this.setBarText(main.@object.getString((string)data["url"]));
        // Children are taken from the last index down. GameObject.Destroy takes effect only at the
        // end of the frame, so childCount does not shrink during the loop, and the old children
        // still exist alongside the new ones until then.
        if (this.web.transform.childCount > 0)
        {
            for (var i = this.web.transform.childCount; i > 0; i--)
            {
                GameObject.Destroy(this.web.transform.GetChild(i - 1).gameObject);
            }
        }

        var fontObj = ((TextMeshPro)main.getObject("tplFont").GetComponent(typeof(TextMeshPro)));
        TextMeshPro looktm = null;
        // "struct" must be present, and every image, animation or text element needs "pos" with x,
        // y and z.
        foreach (Hashtable w in (Array)data["struct"])
        {
            var go = new GameObject();
            go.transform.parent = this.web.transform;
            // Image scale values are percentages: a scale of x 50 and y 200 gives a local scale of
            // 0.5 by 2. Without "scale", the new object keeps scale 1.
            if (isSet(w["image"]))
            {
                go.AddComponent(typeof(SpriteRenderer));
                var x = Convert.ToSingle(((Hashtable)w["pos"])["x"]);
                var y = Convert.ToSingle(((Hashtable)w["pos"])["y"]);
                var z = Convert.ToSingle(((Hashtable)w["pos"])["z"]);
                go.transform.localPosition = new Vector3(x, y, z);
                float sx;
                float sy;
                if (isSet(w["scale"]))
                {
                    sx = Convert.ToSingle(((Hashtable)w["scale"])["x"]);
                    var xs = ((float)sx) / 100;
                    var xt = go.transform.localScale;
                    xt.x = xs;
                    go.transform.localScale = xt;
                    sy = Convert.ToSingle(((Hashtable)w["scale"])["y"]);
                    var ys = ((float)sy) / 100;
                    xt = go.transform.localScale;
                    xt.y = ys;
                    go.transform.localScale = xt;
                }

                var texturePath = w["image"] as string;
                var texture = main.loadImage(texturePath);
                var rec = new Rect(0, 0, texture.width, texture.height);
                var s = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 1.0f);
                ((SpriteRenderer)((GameObject)go).GetComponent(typeof(SpriteRenderer))).sprite = s;
            }

            // The empty object created above is destroyed and replaced by a copy of the named
            // template object, parented to the page. Its "scale" values are used as given, not
            // divided by 100 as image scales are. The Animator on the copy is told to play the
            // state named by "animation".
            if (isSet(w["animationObject"]))
            {
                GameObject.Destroy(go);
                var animObj = GameObject.Instantiate(main.getObject(w["animationObject"].ToString()));
                animObj.transform.parent = this.web.transform;
                var x = Convert.ToSingle(((Hashtable)w["pos"])["x"]);
                var y = Convert.ToSingle(((Hashtable)w["pos"])["y"]);
                var z = Convert.ToSingle(((Hashtable)w["pos"])["z"]);
                var s = w["scale"] as Hashtable;
                float xx;
                float xy;
                if (w["scale"] is Hashtable)
                {
                    object xo = s["x"];
                    xx = Convert.ToSingle(xo);
                    var xt = animObj.transform.localScale;
                    xt.x = xx;
                    animObj.transform.localScale = xt;
                    object yo = s["y"];
                    xy = Convert.ToSingle(yo);

                    var xt2 = animObj.transform.localScale;
                    xt2.y = xy;
                    animObj.transform.localScale = xt2;
                }
                var nx = (float)x;
                var xcoord = animObj.transform.localPosition;
                xcoord.x = nx;
                animObj.transform.localPosition = xcoord;
                var ny = (float)y;
                xcoord = animObj.transform.localPosition;
                xcoord.y = ny;
                animObj.transform.localPosition = xcoord;
                var nz = (float)z;
                xcoord = animObj.transform.localPosition;
                xcoord.z = nz;
                animObj.transform.localPosition = xcoord;
                ((Animator)((GameObject)animObj).GetComponent(typeof(Animator))).Play((string)w["animation"]);
                Debug.Log("anim " + w["animation"]);
            }


            // A text element gets a TextMeshPro and a TextController. The object is named after
            // the text up to the first "~". Font and material come from the tplFont template
            // before the options below override them.
            if (isSet(w["text"]))
            {
                looktm = (TextMeshPro)go.AddComponent(typeof(TextMeshPro));
                var tc = (TextController)go.AddComponent(typeof(TextController));

                tc.shadowed = true;
                var x = Convert.ToSingle(((Hashtable)w["pos"])["x"]);
                var y = Convert.ToSingle(((Hashtable)w["pos"])["y"]);
                var z = Convert.ToSingle(((Hashtable)w["pos"])["z"]);
                go.transform.localPosition = new Vector3(x, y, z);
                go.name = (w["text"] as string).Split(new[]
                    {
                        "~"[0]
                    })[0];
                looktm.font = fontObj.font;
                looktm.fontMaterial = fontObj.fontMaterial;
                looktm.fontSize = Convert.ToSingle(w["size"]);
                float sr;
                float sg;
                float sb;
                // The wrap width and height are converted to integers and applied to the object's
                // TextContainer. Without "wrap", word wrapping is turned off.
                if (isSet(w["wrap"]))
                {
                    looktm.enableWordWrapping = true;
                    var sw = Convert.ToInt32(((Hashtable)w["wrap"])["width"]);
                    var sh = Convert.ToInt32(((Hashtable)w["wrap"])["height"]);
                    var box = (TextContainer)go.GetComponent(typeof(TextContainer));
                    box.width = (float)sw;
                    box.height = (float)sh;
                }
                else
                {

                    looktm.enableWordWrapping = false;

                }

                // Colour channels are 0 to 255 in the data and divided by 255: r 255, g 128, b 0
                // gives about (1, 0.502, 0). Without "color", the component's default colour
                // stays.
                if (isSet(w["color"]))
                {
                    var colorHash = w["color"] as Hashtable;
                    sr = Convert.ToSingle(colorHash["r"]);
                    sg = Convert.ToSingle(colorHash["g"]);
                    sb = Convert.ToSingle(colorHash["b"]);
                    looktm.color = new Color(sr / 255, sg / 255, sb / 255);
                }

                // An alignment string other than the four listed leaves the current alignment
                // unchanged.
                if (isSet(w["alignment"]))
                {
                    var align = w["alignment"] as string;
                    if (align == "left")
                    {
                        looktm.alignment = TextAlignmentOptions.Left;
                    }

                    if (align == "center")
                    {
                        looktm.alignment = TextAlignmentOptions.Center;
                    }

                    if (align == "right")
                    {
                        looktm.alignment = TextAlignmentOptions.Right;
                    }

                    if (align == "justified")
                    {
                        looktm.alignment = TextAlignmentOptions.Justified;
                    }

                }

                // Fonts live under "Fonts/<name>", or under "FontsRU", "FontsCH" or "FontsKO" when
                // the saved "lang" preference (default "es") is ru, ch or ko. The displayed font
                // follows that folder, while tc.originalFont always comes from the base "Fonts"
                // folder.
                if (isSet(w["font"]))
                {
                    var lang = PlayerPrefs.GetString("lang", "es");
                    var finalDir = "Fonts";
                    if (lang == "ru" || lang == "ch" || lang == "ko")
                    {
                        finalDir = finalDir + lang.ToUpper();
                    }

                    var fontobj = main.getObject(finalDir + "/" + w["font"]);
                    looktm.font = ((FontInterface)fontobj.GetComponent(typeof(FontInterface))).font;
                    tc.originalFont = ((FontInterface)main.getObject("Fonts/" + w["font"]).GetComponent(typeof(FontInterface))).font;
                }

                if (isSet(w["underline"]))
                {
                    looktm.fontStyle = FontStyles.Underline;
                }

                // Vertical alignment combines with the horizontal one chosen above, so "alignment"
                // has to be applied first. Left with top gives TopLeft, and center with bottom
                // gives Bottom. "middle" assigns each value to itself, which leaves the plain
                // alignment.
                if (isSet(w["verticalAlignment"]))
                {
                    var alignV = w["verticalAlignment"] as string;
                    if (alignV == "top")
                    {
                        if (looktm.alignment == TextAlignmentOptions.Left)
                        {
                            looktm.alignment = TextAlignmentOptions.TopLeft;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Center)
                        {
                            looktm.alignment = TextAlignmentOptions.Top;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Right)
                        {
                            looktm.alignment = TextAlignmentOptions.TopRight;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Justified)
                        {
                            looktm.alignment = TextAlignmentOptions.TopJustified;
                        }

                    }

                    if (alignV == "middle")
                    {
                        if (looktm.alignment == TextAlignmentOptions.Left)
                        {
                            looktm.alignment = TextAlignmentOptions.Left;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Center)
                        {
                            looktm.alignment = TextAlignmentOptions.Center;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Right)
                        {
                            looktm.alignment = TextAlignmentOptions.Right;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Justified)
                        {
                            looktm.alignment = TextAlignmentOptions.Justified;
                        }

                    }

                    if (alignV == "bottom")
                    {
                        if (looktm.alignment == TextAlignmentOptions.Left)
                        {
                            looktm.alignment = TextAlignmentOptions.BottomLeft;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Center)
                        {
                            looktm.alignment = TextAlignmentOptions.Bottom;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Right)
                        {
                            looktm.alignment = TextAlignmentOptions.BottomRight;
                        }

                        if (looktm.alignment == TextAlignmentOptions.Justified)
                        {
                            looktm.alignment = TextAlignmentOptions.BottomJustified;
                        }

                    }

                }

                // The mesh is rebuilt with the final font, size and alignment before setText runs.
                // The shadow flag set right after AddComponent is turned off again here.
                looktm.ForceMeshUpdate();
                tc.foregrounded = true;
                tc.shadowed = false;
                tc.setText(w["text"] as string, data["storyController"] as storyController);
            }

            // This applies to looktm, the text component most recently created in this loop.
            if (isSet(w["lineSpacing"]))
            {
                looktm.lineSpacing = Convert.ToSingle(w["lineSpacing"]);
            }

        }

        // Called once, after every element has been created.
        SpriteMask.updateFor(this.web.transform);
    }

    /// <summary>
    /// Phone guide page with name, phone and address. An absent or empty field shows a fallback
    /// text id instead. A "callback" Action runs after the fields are filled.
    /// </summary>
    public override void openPhoneGuide(Hashtable data)
    {
        this.addToHistory("guide", data);
        this.closeAll();
        this.phone.SetActive(true);
        this.setBarText("http://www.proowlnames.com/search/" + main.@object.getString((string)data["name"]));
        if (!isSet(data["name"]) || (data["name"] as string) == string.Empty)
        {
            ((TextController)main.getObject("phoneGuideName").GetComponent(typeof(TextController))).
                setText("misc2_prowlNoName~", data["storyController"] as storyController);
        }
        else
        {

            ((TextController)main.getObject("phoneGuideName").GetComponent(typeof(TextController))).
                setText(data["name"] as string, data["storyController"] as storyController);

        }

        if (!isSet(data["phone"]) || (data["phone"] as string) == string.Empty)
        {
            ((TextController)main.getObject("phoneGuidePhone").GetComponent(typeof(TextController))).
                setText("misc2_prowlNoPhone~", data["storyController"] as storyController);
        }
        else
        {

            ((TextController)main.getObject("phoneGuidePhone").GetComponent(typeof(TextController))).
                setText(data["phone"] as string, data["storyController"] as storyController);

        }

        if (!isSet(data["address"]) || (data["address"] as string) == string.Empty)
        {
            ((TextController)main.getObject("phoneGuideAddress").GetComponent(typeof(TextController))).
                setText("misc2_prowlNoAddress~", data["storyController"] as storyController);
        }
        else
        {

            ((TextController)main.getObject("phoneGuideAddress").GetComponent(typeof(TextController))).
                setText(data["address"] as string, data["storyController"] as storyController);

        }

        if (isSet(data["callback"]))
        {
            var f = data["callback"] as Action;
            f();
        }
    }

    /// <summary>
    /// termSelected must be 1 or 2; any other value stores the keyword nowhere and looks up a label
    /// object name that does not exist. The diary reports its close with a null keyword, which
    /// chooses nothing.
    /// </summary>
    public override void keywordCallbak(keywordInterface kw)
    {
        if (!kw)
        {
            return;
        }

        // Unity's integer Random.Range excludes its maximum, so one of the sounds "Teclas1" to
        // "Teclas9" plays.
        main.playSoundFromResources("Teclas" + UnityEngine.Random.Range(1, 10).ToString());
        if (this.termSelected == 1)
        {
            this.term1kw = kw;
        }

        if (this.termSelected == 2)
        {
            this.term2kw = kw;
        }

        // The label object is "searchButtonTerm1Text" or "searchButtonTerm2Text", depending on the
        // slot. A keyword with id "close" clears the label but is still stored in the slot above.
        var term = "searchButtonTerm" + this.termSelected + "Text";
        if (kw.id == "close")
        {
            ((TextMeshPro)((GameObject)main.getObject(term)).GetComponent(typeof(TextMeshPro))).text = string.Empty;
        }
        else
        {

            ((TextMeshPro)((GameObject)main.getObject(term)).GetComponent(typeof(TextMeshPro))).text =
                main.@object.getString(kw.textId);

        }

        // Hides the "closeAll" object that openDiaryTerm turned on, then closes the diary and
        // re-enables the search button.
        main.getObject("closeAll").SetActive(false);
        // Closing the diary restarts the search, so the chosen terms are put back afterwards.
        var chosen1 = this.term1kw;
        var chosen2 = this.term2kw;
        ((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
        this.term1kw = chosen1;
        this.term2kw = chosen2;
        ((searchButtonInterface)main.getObject("searchButtonSearch").GetComponent(
            typeof(searchButtonInterface))).setEnabled();
        UnityEngine.Debug.Log("Entro por aqui");
    }

    /// <summary>
    /// Enter starts a search with the terms already chosen.
    /// </summary>
    public override void enterPressed()
    {
        this.openSearchTerms();
    }

    /// <summary>
    /// Runs a search. With no first term nothing happens. Otherwise the attempt is counted, and the
    /// "keywords" table from term1kw.sc.getStoryData() is searched. A hit opens its "browser" data
    /// as search results, and a miss shows the no-results screen.
    /// </summary>
    public override void openSearchTerms()
    {
        if (!this.term1kw)
        {
            return;
        }

        this.busquedasRealizadas++;
        var sc = this.term1kw.sc.getStoryData();
        var allSearch = sc["keywords"] as Hashtable;
        Hashtable data = null;
        var searchText = string.Empty;
        var keywordSubtitle = string.Empty;
        // With a single term, the keyword's own entry counts as a hit only when it has a "browser"
        // field. The entry for term1kw.id is cast and indexed directly.
        if (!this.term2kw)
        {
            if (isSet(((Hashtable)allSearch[this.term1kw.id])["browser"]))
            {
                data = allSearch[this.term1kw.id] as Hashtable;
            }

            searchText = main.@object.getString(this.term1kw.textId);
            keywordSubtitle = this.term1kw.text;
        }
        else
        {

            // Two terms are looked up under both join orders: for ids "a" and "b" the keys are
            // "a_b" and "b_a". If both exist, "b_a" wins because it is checked last. Either entry
            // counts as a hit whether or not it has a "browser" field.
            this.busquedaDoble = true;
            var one = this.term1kw.id + "_" + this.term2kw.id;
            var two = this.term2kw.id + "_" + this.term1kw.id;
            if (isSet(allSearch[one]))
            {
                data = (Hashtable)allSearch[one];
            }

            if (isSet(allSearch[two]))
            {
                data = (Hashtable)allSearch[two];
            }

            searchText = main.@object.getString(this.term1kw.textId) + " " +
                         main.@object.getString(this.term2kw.textId);
            keywordSubtitle = this.term1kw.text + "+" + this.term2kw.text;

        }


        ownLog.write("SEARCH STORY:" + this.term1kw.sc.getStoryId() + " TERMS:" + keywordSubtitle);
        // On a hit, the result data is extended in place. A "browser" table is created if missing,
        // in which case openSearchResults finds no "data" and shows no results. The story
        // controller is attached and the search text stored before the diary is hidden.
        if (data != null)
        {
            main.playSoundFromResources("Buscador", 0.8f);
            if (!isSet(data["browser"]))
            {
                data["browser"] = new Hashtable();
            }

            ((Hashtable)data["browser"])["storyController"] = this.term1kw.sc;
            data["search"] = searchText;
            ((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
            this.openSearchResults((Hashtable)data["browser"]);
        }
        else
        {
            // On a miss, noResults also clears both terms, so the next search starts empty.
            main.playSoundFromResources("alpha/Holigraphic UI Sounds 3");
            this.noResults();
            recentlySearch = true;
        }
    }

    /// <summary>
    /// Opens the diary to pick a keyword for slot termPosition. The keyword already in the other
    /// slot is passed as disabled, so one keyword cannot fill both slots. The choice comes back
    /// through keywordCallbak.
    /// </summary>
    public override void openDiaryTerm(int termPosition)
    {
        var disabled = new Hashtable();
        disabled["disabled"] = new Hashtable();
        ((searchButtonInterface)main.getObject("searchButtonSearch").GetComponent(
            typeof(searchButtonInterface))).setEnabled();
        var fake = new GameObject();
        // Any position other than 1 disables the first term here, but keywordCallbak stores a
        // choice only for slots 1 and 2.
        if (termPosition == 1)
        {
            if (this.term2kw != null && !string.IsNullOrEmpty(this.term2kw.id))
            {
                ((Hashtable)disabled["disabled"])[this.term2kw.id] = true;
            }

        }
        else
        {

            if (this.term1kw != null && !string.IsNullOrEmpty(this.term1kw.id))
            {
                ((Hashtable)disabled["disabled"])[this.term1kw.id] = true;
            }

        }

        this.termSelected = termPosition;
        main.getObject("closeAll").SetActive(true);
        ((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).
            setSelectionMode(this.keywordCallbak, null, disabled);
    }

    public override void openSearchScreen()
    {
        this.openSearchScreen(null);
    }

    /// <summary>
    /// No-results view. The search screen shows the no-results object and hides its term, search
    /// and removal controls. Both terms are cleared and the search button is disabled. closeAll is
    /// not called, so other pages stay as the caller left them.
    /// </summary>
    private void noResults()
    {
        this.searchScreen.SetActive(true);
        main.getObject("searchButtonTermNoResults").SetActive(true);
        main.getObject("searchButtonSearch").SetActive(false);
        main.getObject("searchButtonTermText").SetActive(false);
        main.getObject("searchButtonTxt").SetActive(false);
        main.getObject("searchButtonRemoveTerms").SetActive(false);
        main.getObject("searchTextBg").SetActive(false);
        this.term1kw = null;
        this.term2kw = null;
        ((searchButtonInterface)main.getObject("searchButtonSearch").GetComponent(
            typeof(searchButtonInterface))).setDisabled();
    }

    /// <summary>
    /// Clears both terms and the label and hides the no-results message, leaving the search
    /// screen's other controls as they are.
    /// </summary>
    public override void removeSearchItems()
    {
        main.getObject("searchButtonTermNoResults").SetActive(false);
        ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).text =
            string.Empty;
        this.term1kw = null;
        this.term2kw = null;
        ((searchButtonInterface)main.getObject("searchButtonSearch").GetComponent(
            typeof(searchButtonInterface))).setDisabled();
    }

    /// <summary>
    /// Same clearing as removeSearchItems, but the no-results object is left alone, and the label
    /// is skipped if it cannot be found.
    /// </summary>
    public override void restartSearch()
    {
        this.term1kw = null;
        this.term2kw = null;
        ((searchButtonInterface)main.getObject("searchButtonSearch").GetComponent(
            typeof(searchButtonInterface))).setDisabled();
        if (!main.getObject("searchButtonTermText"))
        {
            return;
        }

        ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).text =
            string.Empty;
    }

    /// <summary>
    /// Live hover preview on the search screen. kw is the keyword under the pointer, or null when
    /// the pointer leaves. The call is ignored unless the search screen is active and fewer than
    /// two terms are chosen.
    /// </summary>
    public override void searchScreenOver(keywordInterface kw)
    {
        if (!main.getObject("SearchScreen").activeInHierarchy)
        {
            return;
        }

        if (this.term1kw && this.term2kw)
        {
            return;
        }

        if (kw)
        {
            this.tiempoEsperaOver = true;

            if (!this.term1kw)
            {

                string txt = null;
                // A keyword with id "time" shows its own text instead of a string from getString.
                if (kw.id == "time")
                {
                    txt = kw.text;

                }
                else
                {

                    txt = main.@object.getString(kw.textId);

                }


                // After more than 6 searches, and only while no two-term search has been tried, "
                // + " is appended to the first term.
                if (!this.busquedaDoble && this.busquedasRealizadas > 6)
                {
                    txt = txt + " + ";
                }

                ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).
                    text = txt;
            }
            else
            {

                // Hovering the keyword already in slot 1 keeps the current label.
                if (this.term1kw.id == kw.id)
                {
                    return;
                }

                string txt1 = null;
                if (this.term1kw.id == "time")
                {
                    txt1 = this.term1kw.text;

                }
                else
                {

                    txt1 = main.@object.getString(this.term1kw.textId);

                }

                string txt2 = null;
                if (kw.id == "time")
                {
                    txt2 = kw.text;

                }
                else
                {

                    txt2 = main.@object.getString(kw.textId);

                }


                ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).
                    text = txt1 + " + " + txt2;
            }
        }
        else
        {
            // When the pointer leaves, the label returns to the chosen first term (with the same "
            // + " rule) or to empty. Update may then resume blinking.
            this.tiempoEsperaOver = false;

            if (!this.term1kw)
            {

                ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).
                    text = string.Empty;
            }
            else if (this.term1kw)
            {

                string txt = null;
                if (this.term1kw.id == "time")
                {
                    txt = this.term1kw.text;

                }
                else
                {

                    txt = main.@object.getString(this.term1kw.textId);

                }


                if (!this.busquedaDoble && this.busquedasRealizadas > 6)
                {
                    txt = txt + " + ";
                }

                ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).
                    text = txt;
            }

        }
    }

    /// <summary>
    /// Opens the search screen with all its controls visible. A given kw fills slot 1 if it is
    /// empty, and otherwise fills slot 2 unless it is the same keyword; two terms show as "A + B".
    /// The method then enables search and records a "searchScreen" history entry.
    /// </summary>
    public override void openSearchScreen(keywordInterface kw)
    {
        this.setBarText(main.@object.getString("misc_urlBuscador~"));
        this.closeAll();
        this.searchScreen.SetActive(true);
        main.getObject("searchButtonTermNoResults").SetActive(false);
        main.getObject("searchButtonSearch").SetActive(true);
        main.getObject("searchButtonTermText").SetActive(true);
        main.getObject("searchButtonRemoveTerms").SetActive(true);
        main.getObject("searchButtonTxt").SetActive(true);
        main.getObject("searchTextBg").SetActive(true);
        // If the browser app is not yet installed, the key sound is left to Update through
        // waitFinishInstall. Otherwise it plays now, but only when a keyword was passed.
        if (!((installAppInterface)main.getObject("desktopBrowser").GetComponent(
            typeof(installAppInterface))).appInstalled)
        {
            this.waitFinishInstall = true;
        }
        else if (kw)
        {
            main.playSoundFromResources("Teclas" + UnityEngine.Random.Range(1, 10).ToString());
        }

        // Filling slot 1 also clears slot 2, so a new first term always starts a fresh pair.
        if (kw)
        {
            if (!this.term1kw)
            {
                this.term1kw = kw;
                this.term2kw = null;
                var txt = string.Empty;
                if (this.term1kw.id == "time")
                {
                    txt = kw.text;

                }
                else
                {

                    txt = main.@object.getString(kw.textId);

                }


                if (!this.busquedaDoble && this.busquedasRealizadas > 6)
                {
                    txt = txt + " + ";
                }

                ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).
                    text = txt;
            }
            else
            {

                if (this.term1kw.id == kw.id)
                {
                    return;
                }

                this.term2kw = kw;
                string txt1 = null;
                if (this.term1kw.id == "time")
                {
                    txt1 = this.term1kw.text;

                }
                else
                {

                    txt1 = main.@object.getString(this.term1kw.textId);

                }

                string txt2 = null;
                if (kw.id == "time")
                {
                    txt2 = kw.text;

                }
                else
                {

                    txt2 = main.@object.getString(kw.textId);

                }


                ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).
                    text = txt1 + " + " + txt2;

            }

        }

        ((searchButtonInterface)main.getObject("searchButtonSearch").GetComponent(
            typeof(searchButtonInterface))).setEnabled();
        // The entry is a new empty Hashtable, so no search terms are stored with it. goBack and
        // goForward reopen it through openSearchScreen() with no keyword.
        this.addToHistory("searchScreen", new Hashtable());
    }

    /// <summary>
    /// Opens the page for a search hit. fullData["data"] is an array, and only its first element is
    /// shown. Its "type" picks the page, and it receives fullData's story controller. "events" are
    /// processed before the page opens. No history entry is made here; only the page method called
    /// does that.
    /// </summary>
    public override void openSearchResults(Hashtable fullData)
    {
        this.closeAll();
        if (!isSet(fullData["data"]))
        {
            this.noResults();
        }
        else
        {

            var data = (Hashtable)(fullData["data"] as Array)[0];
            var type = (string)data["type"];
            data["storyController"] = fullData["storyController"];
            if (isSet(fullData["events"]))
            {
                main.@object.events.processEvents(fullData["events"] as Array, fullData["storyController"] as storyController);
            }

            if (type == "guide")
            {
                this.openPhoneGuide(data);
            }

            if (type == "new")
            {
                this.openNew(data);
            }

            // "meta" is accepted as another name for the profile page.
            if (type == "metayou" || type == "meta")
            {
                this.openMetayou(data);
            }

            if (type == "web")
            {
                this.openWeb(data);
            }

            if (type == "wiki")
            {
                this.openWiki(data);
            }

            // Shop results require the shop app to be installed; otherwise the no-results screen
            // shows. The "id" has the form "section/item", so "drinks/tequila" opens section
            // "drinks". openShop reads only "section".
            if (type == "shop")
            {
                if (!(((installAppInterface)main.getObject("desktopShop").GetComponent(
                                               typeof(installAppInterface)))
                      .appInstalled))
                {
                    this.noResults();
                    return;
                }

                var arr = (Array)(data["id"] as string).Split(new[]
                {
                    "/"[0]
                });
                this.openShop(new Hashtable {{"section", arr[0]}, {"item", arr[1]}});
            }

            if (type == "map")
            {
                this.openMap(data);
            }

        }
    }

    /// <summary>
    /// Only sets the address bar to the shop's base address; the shop contents stay as they are.
    /// </summary>
    public override void shopIndex()
    {
        this.setBarText("http://www.proowlmart.com");
    }

    /// <summary>
    /// Reads one item. shop.json is parsed afresh on every call, the three flags override
    /// availability, and store[section][id] is returned. For example, herbicide true makes
    /// "home"/"herbicide" read "high" whatever the file says. The overrides are applied before the
    /// lookup, so the three flagged entries must exist in the file whenever their flags apply.
    /// </summary>
    public override object getShopItem(string section, string id)
    {
        var s = main.getResourceFile("shop.json");
        var store = JSONUtils.ParseJSON(s);
        Debug.Log(section + "/" + id);
        if (this.herbicide)
        {
            ((Hashtable)((Hashtable)store["home"])["herbicide"])["availability"] = "high";
        }

        if (!this.nolopaine)
        {
            ((Hashtable)((Hashtable)store["drugs"])["analgesic"])["availability"] = "none";
        }

        if (!this.tequila)
        {
            ((Hashtable)((Hashtable)store["drinks"])["tequila"])["availability"] = "restock";
        }

        return (Hashtable)((Hashtable)(store)[section])[id];
    }

    /// <summary>
    /// Finds an item by key alone, searching every section and returning the first match. Hashtable
    /// order is unspecified, so a key that appears in two sections may come from either. The
    /// availability flags are not applied here, and null is returned when nothing matches.
    /// </summary>
    public override object getShopItem(string itemToFind)
    {
        var s = main.getResourceFile("shop.json");
        var store = JSONUtils.ParseJSON(s);
        foreach (string primary in store.Keys)
        {
            foreach (string secondary in ((Hashtable)(store[primary])).Keys)
            {
                if (secondary != itemToFind)
                {
                    continue;
                }

                return ((Hashtable)(store[primary]))[secondary];
            }
        }

        return null;
    }

    /// <summary>
    /// Shows one shop category. It moves the selection marker, sets the address bar, re-reads
    /// shop.json with the flag overrides, and fills the four item slots.
    /// </summary>
    public override void shopCategory(string category)
    {
        var sections = main.getObject("shopSections").transform;
        // The marker moves in world space to the x and y of the section whose sectionId matches,
        // keeping its own z. If no section matches, the marker stays where it was.
        for (var i = 0; i < sections.childCount; i++)
        {
            var item = sections.GetChild(i).gameObject;
            if (((shopSectionInterface)item.GetComponent(typeof(shopSectionInterface))).sectionId != category)
            {
                continue;
            }
            var x = item.transform.position.x;
            var temp = main.getObject("sectionSelected").transform.position;
            temp.x = x;
            main.getObject("sectionSelected").transform.position = temp;
            var y = item.transform.position.y;
            temp = main.getObject("sectionSelected").transform.position;
            temp.y = y;
            main.getObject("sectionSelected").transform.position = temp;
        }
        this.setBarText("http://www.proowlmart.com/category/" + category);
        var s = main.getResourceFile("shop.json");
        var store = JSONUtils.ParseJSON(s);
        if (this.herbicide)
        {
            ((Hashtable)((Hashtable)store["home"])["herbicide"])["availability"] = "high";
        }

        if (!this.nolopaine)
        {
            ((Hashtable)((Hashtable)store["drugs"])["analgesic"])["availability"] = "none";
        }

        if (!this.tequila)
        {
            ((Hashtable)((Hashtable)store["drinks"])["tequila"])["availability"] = "restock";
        }

        var obj = main.getObject("shopCategoriesItems");
        var index = 1;
        // All four slots are hidden first, so a slot with no item in this category stays hidden.
        for (var i = 0; i < 4; i++)
        {
            var item = main.getObject("shopItemList" + (i + 1));
            item.SetActive(false);
        }

        var ai = 0;
        // Each item goes to the slot named by its "order" value (order 3 goes to "shopItemList3"),
        // not by enumeration order. Orders therefore have to be 1 to 4 and unique within a
        // category. The item Hashtable, with its key copied into "id", is handed to the slot's buy
        // button.
        foreach (string shopItemId in ((Hashtable)store[category]).Keys)
        {
            var shopItem = (Hashtable)((Hashtable)(store[category]))[shopItemId];
            shopItem["id"] = shopItemId;
            var itemDisplay = main.getObject("shopItemList" + shopItem["order"]);
            itemDisplay.SetActive(true);
            ((TextController)((Transform)((GameObject)itemDisplay).transform.Find("shopItemListName")).
                GetComponent(typeof(TextController))).setText((string)shopItem["name"], null);
            var price = Convert.ToInt32(shopItem["price"]);
            var itemAvailabilityObj = ((Transform)((GameObject)itemDisplay).transform.Find("shopItemAvailability"))
                                .gameObject;
            // The values "none", "high" and "restock" pick the slot's none, high or low sprite.
            // Any other value, including "low", leaves the slot's previous sprite.
            if ((shopItem["availability"] as string) == "none")
            {
                ((SpriteRenderer)itemAvailabilityObj.GetComponent(typeof(SpriteRenderer))).sprite =
                    ((shopAvailabilityInterface)itemAvailabilityObj.GetComponent(typeof(shopAvailabilityInterface))).
                        none;
            }

            if ((shopItem["availability"] as string) == "high")
            {
                ((SpriteRenderer)itemAvailabilityObj.GetComponent(typeof(SpriteRenderer))).sprite =
                    ((shopAvailabilityInterface)itemAvailabilityObj.GetComponent(typeof(shopAvailabilityInterface))).
                        high;
            }

            if ((shopItem["availability"] as string) == "restock")
            {
                ((SpriteRenderer)itemAvailabilityObj.GetComponent(typeof(SpriteRenderer))).sprite =
                    ((shopAvailabilityInterface)itemAvailabilityObj.GetComponent(typeof(shopAvailabilityInterface))).
                        low;
            }

            ((TextMeshPro)((Transform)((GameObject)itemDisplay).transform.Find("shopItemListPrice")).
                GetComponent(typeof(TextMeshPro))).text = price + "$";
            ((buyButtonInterface)((Transform)((GameObject)itemDisplay).transform.Find(
                 "shopItemListBuyButton")).GetComponent(typeof(buyButtonInterface))).item = shopItem;
            if (isSet(shopItem["image"]))
            {
                var texturePath = shopItem["image"] as string;
                var texture = main.loadImage(texturePath);
                var rec = new Rect(0, 0, texture.width, texture.height);
                // Shop images use 100 pixels per unit, while the page images elsewhere in this
                // class use 1.
                var sprite = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100.0f);
                ((SpriteRenderer)((GameObject)((Transform)((GameObject)itemDisplay).transform.Find("shopItemListImage")
                                   ).gameObject).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
            }

            index++;
            ai++;
        }

        // An empty category shows the not-available message.
        if (ai == 0)
        {
            main.getObject("shopNotAvailable").SetActive(true);
        }
        else
        {

            main.getObject("shopNotAvailable").SetActive(false);

        }
    }

    /// <summary>
    /// Closes the item pop-up, its blocker and the purchase confirmation, and plays a sound. The
    /// availability setters above also call it.
    /// </summary>
    public override void hideItem()
    {
        main.getObject("shopConfirmation").SetActive(false);
        main.playSoundFromResources("alpha/Suck Pop Message2", 0.85f);
        main.getObject("shopPopUp").SetActive(false);
        main.getObject("shopPopUpBlock").SetActive(false);
    }

    /// <summary>
    /// Shows the confirmation with the item's "buyText", or with the default confirmation text id
    /// when "buyText" is absent.
    /// </summary>
    public override void buyItem(Hashtable data)
    {
        this.hideItem();
        main.getObject("shopConfirmation").SetActive(true);
        if (isSet(data["buyText"]))
        {
            ((locationText)main.getObject("shopConfirmation/shopPopUpText").GetComponent(typeof(locationText))).
                setText((string)data["buyText"]);
            return;
        }

        ((locationText)main.getObject("shopConfirmation/shopPopUpText").GetComponent(typeof(locationText))).
            setText("shop_confirmEmail~");
    }

    /// <summary>
    /// Fills the item pop-up: name, price (shown with "$" in four labels), description,
    /// availability sprite and buy controls. Availability is checked in a fixed order, so later
    /// checks win. Money is checked last and can still disable buying.
    /// </summary>
    public override void showItem(Hashtable item)
    {
        main.getObject("shopConfirmation").SetActive(false);
        var obj = main.getObject("shopPopUp");
        main.getObject("shopPopUpBlock").SetActive(true);
        obj.SetActive(true);
        ((locationText)((Transform)((GameObject)obj).transform.Find("shopPopUpName")).GetComponent(
                            typeof(locationText))).setText((string)item["name"]);
        var price = Convert.ToSingle(item["price"]);
        ((TextMeshPro)((Transform)((GameObject)obj).transform.Find("shopPopUpPrice")).GetComponent(
             typeof(TextMeshPro))).text = price + "$";
        ((TextMeshPro)((Transform)((GameObject)obj).transform.Find("shopPopUpPriceShadow")).GetComponent(
             typeof(TextMeshPro))).text = price + "$";
        ((TextMeshPro)main.getObject("shopPopUpBuyPrice").GetComponent(typeof(TextMeshPro))).text =
            price + "$";
        ((TextMeshPro)main.getObject("shopPopUpBuyPriceShadow").GetComponent(typeof(TextMeshPro))).text =
            price + "$";
        ((TextController)main.getObject("shopPopUpDescription").GetComponent(typeof(TextController))).
            setText((string)item["description"], null);
        // Only herbicide and the analgesic get flag overrides here; tequila uses whatever
        // availability the item already carries.
        if (this.herbicide && (item["id"] as string) == "herbicide")
        {
            item["availability"] = "high";
        }

        if (!this.nolopaine && (item["id"] as string) == "analgesic")
        {
            item["availability"] = "none";
        }

        ((shopChooseAddress)main.getObject("shopPopUpAddressBg").GetComponent(typeof(shopChooseAddress))).available =
            true;

        // "none" and "restock" first set the none sprite and forbid choosing an address. For
        // "restock" the sprite is then replaced with the low sprite below, so it shows as low but
        // still cannot be bought.
        if ((item["availability"] as string) == "none" || (item["availability"] as string) == "restock")
        {
            ((SpriteRenderer)((Transform)((GameObject)obj).transform.Find("shopPopUpItemAvailability")).
                               GetComponent(typeof(SpriteRenderer))).sprite =
                ((shopAvailabilityInterface)((Transform)((GameObject)obj).transform.Find(
                     "shopPopUpItemAvailability")).GetComponent(typeof(shopAvailabilityInterface))).none;
            ((shopChooseAddress)main.getObject("shopPopUpAddressBg").GetComponent(typeof(shopChooseAddress))).
                available = false;
        }

        ((TextMeshPro)main.getObject("shopPopUpNotAvailable").GetComponent(typeof(TextMeshPro))).text =
            (string)main.@object.getString("misc2", "noAvailableItem");
        if ((item["availability"] as string) == "low")
        {
            ((SpriteRenderer)((Transform)((GameObject)obj).transform.Find("shopPopUpItemAvailability")).
                               GetComponent(typeof(SpriteRenderer))).sprite =
                ((shopAvailabilityInterface)((Transform)((GameObject)obj).transform.Find(
                     "shopPopUpItemAvailability")).GetComponent(typeof(shopAvailabilityInterface))).low;
        }

        if ((item["availability"] as string) == "restock")
        {
            ((SpriteRenderer)((Transform)((GameObject)obj).transform.Find("shopPopUpItemAvailability")).
                               GetComponent(typeof(SpriteRenderer))).sprite =
                ((shopAvailabilityInterface)((Transform)((GameObject)obj).transform.Find(
                     "shopPopUpItemAvailability")).GetComponent(typeof(shopAvailabilityInterface))).low;
        }

        if ((item["availability"] as string) == "high")
        {
            ((SpriteRenderer)((Transform)((GameObject)obj).transform.Find("shopPopUpItemAvailability")).
                               GetComponent(typeof(SpriteRenderer))).sprite =
                ((shopAvailabilityInterface)((Transform)((GameObject)obj).transform.Find(
                     "shopPopUpItemAvailability")).GetComponent(typeof(shopAvailabilityInterface))).high;
        }

        // Unavailable items get the disabled buy button and a message: the restock text for
        // "restock", otherwise the not-available text.
        if ((item["availability"] as string) == "none" || (item["availability"] as string) == "restock")
        {
            main.getObject("shopPopUpBuy").SetActive(false);
            main.getObject("shopPopUpBuyDisable").SetActive(true);
            main.getObject("shopPopUpNotAvailable").SetActive(true);
            if ((item["availability"] as string) == "restock")
            {
                ((TextMeshPro)main.getObject("shopPopUpNotAvailable").GetComponent(typeof(TextMeshPro))).text =
                    (string)main.@object.getString("misc2", "restock");
            }
            else
            {

                ((TextMeshPro)main.getObject("shopPopUpNotAvailable").GetComponent(typeof(TextMeshPro))).text =
                    (string)main.@object.getString("misc2", "noAvailableItem");

            }
        }
        else
        {

            main.getObject("shopPopUpBuy").SetActive(true);
            main.getObject("shopPopUpBuyDisable").SetActive(false);
            main.getObject("shopPopUpNotAvailable").SetActive(false);

        }

        // Example: price 30 with main.money 20 disables buying and shows the no-money text even
        // for an available item. A price equal to money still allows buying.
        if (main.money < price)
        {

            main.getObject("shopPopUpBuy").SetActive(false);
            main.getObject("shopPopUpBuyDisable").SetActive(true);
            ((TextMeshPro) main.getObject("shopPopUpNotAvailable").GetComponent(typeof(TextMeshPro))).text =
                (string)main.@object.getString("misc2","buyCamerasNoMoney");
            ((shopChooseAddress) main.getObject("shopPopUpAddressBg").GetComponent(typeof(shopChooseAddress))).available = false;
            main.getObject("shopPopUpNotAvailable").SetActive(true);

        }

        ((popUpBuyButton)((Transform)((GameObject)obj).transform.Find("shopPopUpBuy")).GetComponent(
             typeof(popUpBuyButton))).item = item;
        ((popUpBuyButton)((Transform)((GameObject)obj).transform.Find("shopPopUpBuy")).GetComponent(
             typeof(popUpBuyButton))).unsetAddress();
        ((TextMeshPro)main.getObject("shopPopUpAddress").GetComponent(typeof(TextMeshPro))).text = string.Empty;
        main.getObject("shopPreBuy").SetActive(false);
        string texturePath = null;
        // "imageOpen" takes precedence over "image" when both are set. With neither, the previous
        // image stays.
        if (isSet(item["image"]))
        {
            texturePath = item["image"] as string;

        }

        if (isSet(item["imageOpen"]))
        {
            texturePath = item["imageOpen"] as string;

        }


        if (!string.IsNullOrEmpty(texturePath))
        {
            var texture = main.loadImage(texturePath);
            var rec = new Rect(0, 0, texture.width, texture.height);
            var s = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100.0f);
            ((SpriteRenderer)((Transform)((GameObject)obj).transform.Find("shopPopUpImage")).GetComponent(
                                  typeof(SpriteRenderer))).sprite = s;
            ((SpriteRenderer)main.getObject("shopPopUpBuyImage").GetComponent(typeof(SpriteRenderer))).
                sprite = s;
        }

    }

    /// <summary>
    /// Opens the shop on type["section"]. Activating the search screen and calling noResults clears
    /// both search terms, and then closeAll hides every page, the search screen included. No
    /// history entry is recorded here.
    /// </summary>
    public override void openShop(Hashtable type)
    {
        this.searchScreen.SetActive(true);
        this.noResults();
        this.closeAll();
        this.shop.SetActive(true);
        main.getObject("shopPopUpBuyImage");
        main.getObject("shopPopUpBuyPrice");
        main.getObject("shopPopUpBuyPriceShadow");
        main.getObject("shopPopUp").SetActive(false);
        main.getObject("shopPopUpBlock").SetActive(false);
        main.getObject("shopConfirmation").SetActive(false);
        this.shopCategory((string)type["section"]);
    }

    /// <summary>
    /// Lists delivery addresses for buying item. Old entries are moved under "toRemove", removed
    /// from main's name references and renamed with a "REMOVE" suffix, so later name lookups no
    /// longer find them; they are not destroyed here.
    /// </summary>
    public override void showBuyItem(Hashtable item)
    {
        var toRemove = main.getObject("toRemove");
        var buyPopUpDirs = main.getObject("buyPopUpDirs");

        if (buyPopUpDirs.transform.childCount > 0)
        {
            for (var i = buyPopUpDirs.transform.childCount; i > 0; i--)
            {
                var obj = buyPopUpDirs.transform.GetChild(i - 1).gameObject;
                ((GameObject)obj).transform.parent = ((GameObject)toRemove).transform;
                main.removeReference(obj.name);
                ((GameObject)obj).name = obj.name + "REMOVE";
            }
        }

        main.getObject("buyPopUp").SetActive(true);
        var sc = main.@object.getStories();
        var index = 0;
        // Every keyword of type "address" across all stories becomes an entry. Entries are stacked
        // 2 units apart in y (0, 2, 4, ...) at z -20. Each entry stores "storyId.keywordId" and
        // the item's "id".
        foreach (string scId in sc.Keys)
        {
            var scom = (storyController)sc[scId];
            var scWords = scom.getKeywords();
            foreach (Hashtable scWord in scWords)
            {
                if (!isSet(scWord["id"]))
                {
                    continue;
                }

                var scKeyword = (Hashtable)scom.getKeywordInfo((string)scWord["id"]);
                if (!isSet(scKeyword["type"]) || (scKeyword["type"] as string) != "address")
                {
                    continue;
                }

                var dir = (GameObject)GameObject.Instantiate(main.getObject("tplbuyPopUpDir"));
                var p = (new Vector3(0, index * 2, -20));
                dir.transform.parent = buyPopUpDirs.transform;
                dir.transform.localPosition = p;
                index++;
                var tm = (TextMeshPro)dir.GetComponent(typeof(TextMeshPro));
                tm.text = (string)scKeyword["word"];
                ((shopPupUpDirection)dir.GetComponent(typeof(shopPupUpDirection))).directionId = scId + "." + scWord["id"];
                ((shopPupUpDirection)dir.GetComponent(typeof(shopPupUpDirection))).itemId = (string)item["id"];
            }
        }
    }

    /// <summary>
    /// "shop" opens the shop on "soundVision" and clicks the first section. A null or empty param
    /// resets to the search screen, but only when the app is neither minimized nor already open.
    /// Any other param changes nothing here. base.open runs afterwards in every case.
    /// </summary>
    public override void open(string param)
    {
        if (!string.IsNullOrEmpty(param))
        {
            if (param == "shop")
            {
                this.openShop(new Hashtable() {{"section", "soundVision"}});
                ((shopSectionInterface)((Transform) main.getObject("shopSections").transform.GetChild(0))
                    .gameObject.GetComponent(typeof(shopSectionInterface))).click();
            }

        }
        else if (!this.isMinimized && !this._isOpen)
        {
            this.closeAll();
            this.setBarText(main.@object.getString("misc_urlBuscador~"));
            this.searchScreen.SetActive(true);
        }

        base.open(param);
    }

    /// <summary>
    /// Per-frame work: first the deferred install sound, then the blinking of the first term's
    /// label.
    /// </summary>
    public override void Update()
    {
        if (this.waitFinishInstall)
        {
            if (((installingAppInterface)main.getObject("installingApp").GetComponent(
                typeof(installingAppInterface))).getState() != "installing")
            {
                this.waitFinishInstall = false;
                main.playSoundFromResources("Teclas" + UnityEngine.Random.Range(1, 10).ToString());
            }
        }

        // Blinking needs all of these: a first term, no second term, no two-term search so far,
        // more than 12 searches, and no hover.
        if (!this.term1kw || this.term2kw || this.busquedaDoble || this.busquedasRealizadas <= 12 || this.tiempoEsperaOver)
        {
            return;
        }

        // Example: the first toggle comes after 0.3 s and later ones every 0.5 s. The label
        // alternates between the term followed by "<b>+</b>" and the term alone.
        this.tiempoEspera -= myTime.deltaTime;
        if (this.tiempoEspera > 0)
        {
            return;
        }

        this.tiempoEspera = 0.5f;
        var txt = main.@object.getString(this.term1kw.textId);
        if (this.tiempoEsperaTipo)
        {
            txt = txt + " <b>+</b> ";
        }

        ((TextMeshPro)main.getObject("searchButtonTermText").GetComponent(typeof(TextMeshPro))).text =
            txt;
        this.tiempoEsperaTipo = !this.tiempoEsperaTipo;
    }
}

/*
 * Resolves localized text and switches the game's language. Strings are looked up by section and
 * id in a two-level Hashtable parsed from loc/<lang>.json. That table is loaded lazily on the
 * first lookup and dropped whenever the language changes. The language code lives in PlayerPrefs
 * under "lang" and defaults to "en". change is the entry point for a switch: it stores the new
 * code, makes the scene's text components reload, swaps fonts for the new script, then refreshes
 * the browser, calendar and chat controllers.
 */
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using TMPro;
using UnityScript.Lang;
[Serializable]
public class LangController : MonoBehaviour
{
    /// <summary>
    /// Cached section-to-id table; null means it must be read again, which getString(section, id)
    /// does on demand, so changeLang only has to clear it.
    /// </summary>
    private Hashtable locStrings;
    private bool created;

    public virtual string getString(string raw)
    {
        // An empty string comes back unchanged, while null falls through to the next branch and
        // yields the "n/d" marker.
        if (raw == string.Empty)
        {
            return string.Empty;
        }
        else if (string.IsNullOrEmpty(raw))
        {
            return "n/d";
        }
        else
        {
            // Keys have the form section_id~fallback; for example "menu_start~Start" splits into
            // "menu_start" and "Start", and then into section "menu" and id "start".
            string[] rawSplit = raw.Split("~"[0]);
            if (Extensions.get_length(rawSplit) < 2)
            {
                // Text with no tilde is not treated as a key and is returned as is.
                return raw;
            }
            else
            {
                // Only the first two underscore-separated pieces are used, so with "a_b_c" the
                // section is "a" and the id is "b".
                string[] rawLoc = ((string)rawSplit[0]).Split("_"[0]);
                string text = (string)RuntimeServices.Coerce(this.getString(rawLoc[0], rawLoc[1]), typeof(string));
                // The text after the tilde is returned when the table has no usable entry, so keys
                // without a translation still show readable text.
                if ((string.IsNullOrEmpty(text) || text == "n/d"))
                {
                    return (string)rawSplit[1];
                }
                else
                {
                    return text;
                }
            }
        }
    }

    public virtual void changeLang(string lang)
    {
        // Clearing the cache makes the next lookup read the file for the newly stored language.
        this.locStrings = null;
        PlayerPrefs.SetString("lang", lang);
    }

    public virtual string getLang()
    {
        // English is used when nothing, or an empty string, has been stored.
        string lang = "en";
        if ((!string.IsNullOrEmpty(PlayerPrefs.GetString("lang"))))
        {
            lang = PlayerPrefs.GetString("lang");
        }
        return lang;
    }

    public virtual void reloadStrings()
    {
        this.locStrings = new Hashtable();
        string lang = this.getLang();
        // For language "ru" this reads "loc/ru.json"; the lookups below expect the parsed result
        // to map section names to Hashtables of id to text.
        string strLocFile = main.getResourceFile(((("loc/") + lang) + ".json"));
        this.locStrings = JSONUtils.ParseJSON(strLocFile);
    }

    [Boo.Lang.DuckTyped]
    public virtual object getString(string section, string id)
    {
        // Lazy load: the first lookup after startup, or after changeLang, reads the file.
        if ((this.locStrings == null))
        {
            this.reloadStrings();
        }
        object value;
        // A missing section comes back as null and counts as false here, so it is logged and
        // answered with "n/d".
        if ((!RuntimeServices.ToBool(this.locStrings[section])))
        {
            Debug.Log((((("Sección no encontrada ") + section) + "/") + id));
            value = "n/d";
        }
        else if ((!(this.locStrings[section] is Hashtable)))
        {
            // Reached when the section key exists but holds a plain value rather than a nested
            // table.
            Debug.Log((((("section no encnotrada ") + section) + "/") + id));
            value = "n/d";

        }
        else
        {
            // A missing or false id also yields "n/d", which the one-argument getString treats as
            // the cue to use its fallback text.
            value = ((RuntimeServices.ToBool(((Hashtable)this.locStrings[section])[id])) ? ((Hashtable)this.locStrings[section])[id] : "n/d");
        }
        return value;
    }

    public virtual void updateFonts()
    {
        // FindObjectsOfTypeAll also returns components on inactive objects, so hidden texts get
        // the right font before they are shown.
        TextMeshPro[] texts = (TextMeshPro[])(UnityEngine.Object.FindObjectsOfTypeAll(typeof(TextMeshPro)) as TextMeshPro[]);

        // The codes es, en and ge form one group that restores each text's original font; every
        // other code gets per-language font assets.
        string str = PlayerPrefs.GetString("lang", "en");

        if ((((str == "es") || (str == "en")) || (str == "ge")))
        {
            for (int ua = 0; ua < texts.Length; ua++)
            {
                TextMeshPro t3 = texts[ua];
                {
                    string font = t3.getFontName();
                    // The original font comes from a locationText first, and from a TextController
                    // only when the locationText is absent or holds no font; texts with neither
                    // keep their current font.
                    if (((UnityEngine.Object)t3.GetComponent(typeof(locationText))) && ((UnityEngine.Object)((locationText)t3.GetComponent(typeof(locationText))).originalFont))
                    {
                        t3.font = ((locationText)t3.GetComponent(typeof(locationText))).originalFont;
                    }
                    else if (((UnityEngine.Object)t3.GetComponent(typeof(TextController))) && ((UnityEngine.Object)((TextController)t3.GetComponent(typeof(TextController))).originalFont))
                    {
                        t3.font = ((TextController)t3.GetComponent(typeof(TextController))).originalFont;
                    }
                }
            }
        }
        else
        {
            for (int ub = 0; ub < texts.Length; ub++)
            {
                TextMeshPro t4 = texts[ub];
                {

                    // The base name is the recorded original font's name when there is one,
                    // otherwise the current font's name, so lookups start from the same base even
                    // after earlier swaps.
                    string font = "";
                    if (((UnityEngine.Object)t4.GetComponent(typeof(locationText))) && ((UnityEngine.Object)((locationText)t4.GetComponent(typeof(locationText))).originalFont))
                    {
                        font = ((UnityEngine.Object)((locationText)t4.GetComponent(typeof(locationText))).originalFont).name;
                    }
                    else if (((UnityEngine.Object)t4.GetComponent(typeof(TextController))) && ((UnityEngine.Object)((TextController)t4.GetComponent(typeof(TextController))).originalFont))
                    {
                        font = ((UnityEngine.Object)((TextController)t4.GetComponent(typeof(TextController))).originalFont).name;
                    }
                    if ((string.IsNullOrEmpty(font)))
                    {
                        font = t4.getFontName();
                    }
                    // Replacement fonts are looked up by path, for example language "ru" and font
                    // "Body" give "FontsRU/Body"; a missing asset is only logged and the text
                    // keeps its font.
                    if ((((UnityEngine.Object)main.getObject((((("Fonts") + str.ToUpper()) + "/") + font))) == null))
                    {
                        Debug.Log(" No encontrado Fonts" + str.ToUpper() + "/" + font + "->" + t4.gameObject.name);
                    }
                    else if ((((UnityEngine.Object)t4.renderer) != null))
                    {
                        // The stencil comparison is read before the swap and written back after
                        // it, so the new font's material keeps the masking the text had.
                        float originalStencil = t4.renderer.sharedMaterial.GetFloat("_StencilComp");
                        t4.font = ((FontInterface)main.getObject((((("Fonts") + str.ToUpper()) + "/") + font)).GetComponent(typeof(FontInterface))).font;
                        if ((((UnityEngine.Object)t4.font).name == "PixelDigivolve SDF"))
                        {
                            Debug.Log((("t4.name ") + t4.name + " originalStencil:" + originalStencil));
                        }
                        t4.renderer.sharedMaterial.SetFloat("_StencilComp", (float)originalStencil);
                    }
                }
            }
        }

        // The same two passes run again for UI texts, here with no stencil handling and no
        // renderer check.
        TextMeshProUGUI[] textsPro = (TextMeshProUGUI[])(UnityEngine.Object.FindObjectsOfTypeAll(typeof(TextMeshProUGUI)) as TextMeshProUGUI[]);
        if ((((str == "es") || (str == "en")) || (str == "ge")))
        {
            int s = 0;
            TextMeshProUGUI[] ty = textsPro;
            for (int v = ((System.Array)ty).Length; s < v; s++)
            {
                TextMeshProUGUI t = ty[s];
                {
                    string font = t.getFontName();
                    if (((UnityEngine.Object)t.GetComponent(typeof(locationText))) && ((UnityEngine.Object)((locationText)t.GetComponent(typeof(locationText))).originalFont))
                    {
                        t.font = ((locationText)t.GetComponent(typeof(locationText))).originalFont;
                    }
                    else if (((UnityEngine.Object)t.GetComponent(typeof(TextController))) && ((UnityEngine.Object)((TextController)t.GetComponent(typeof(TextController))).originalFont))
                    {
                        t.font = ((TextController)t.GetComponent(typeof(TextController))).originalFont;
                    }
                }
            }
        }
        else
        {
            int w = 0;
            TextMeshProUGUI[] tz = textsPro;
            for (int y = ((System.Array)tz).Length; w < y; w++)
            {
                TextMeshProUGUI t2 = tz[w];
                {
                    string font = "";
                    if (((UnityEngine.Object)t2.GetComponent(typeof(locationText))) && ((UnityEngine.Object)((locationText)t2.GetComponent(typeof(locationText))).originalFont))
                    {
                        font = ((UnityEngine.Object)((locationText)t2.GetComponent(typeof(locationText))).originalFont).name;
                    }
                    else if (((UnityEngine.Object)t2.GetComponent(typeof(TextController))) && ((UnityEngine.Object)((TextController)t2.GetComponent(typeof(TextController))).originalFont))
                    {
                        font = ((UnityEngine.Object)((TextController)t2.GetComponent(typeof(TextController))).originalFont).name;
                    }
                    if ((string.IsNullOrEmpty(font)))
                    {
                        font = t2.getFontName();
                    }
                    if ((((UnityEngine.Object)main.getObject((((("Fonts") + str.ToUpper()) + "/") + font))) == null))
                    {
                        Debug.Log(" No encontrado Fonts" + str.ToUpper() + "/" + font + "->" + t2.gameObject.name);
                    }
                    else
                    {
                        t2.font = ((FontInterface)main.getObject((((("Fonts") + str.ToUpper()) + "/") + font)).GetComponent(typeof(FontInterface))).font;
                    }
                }
            }
        }
        // Static font holders choose a script: Latin for es, en and ge, Cyrillic for ru, and
        // Chinese for any other code.
        StaticLangFont[] fonts = (StaticLangFont[])(UnityEngine.Object.FindObjectsOfTypeAll(typeof(StaticLangFont)) as StaticLangFont[]);
        int za = 0;
        StaticLangFont[] ac = fonts;
        for (int @as = ((System.Array)ac).Length; za < @as; za++)
        {
            if ((((str == "es") || (str == "en")) || (str == "ge")))
            {
                ac[za].setLatin();
            }
            else if ((str == "ru"))
            {
                ac[za].setCyrillic();
            }
            else
            {
                ac[za].setChinese();
            }
        }
        // Chat is refreshed only when it exists here, whereas change calls it without checking.
        if ((((UnityEngine.Object)main.getObject("Chat")) != null))
        {
            ((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).updateLang();
        }
    }

    public virtual void change(string lan)
    {
        // Storing the code first matters: it clears the cache that the reloads below read from,
        // and updateFonts reads the code back from PlayerPrefs.
        this.changeLang(lan);
        // FindObjectsOfType returns only active components, so only those texts reload here, while
        // updateFonts below also reaches inactive ones.
        locationText[] texts = (locationText[])(UnityEngine.Object.FindObjectsOfType(typeof(locationText)) as locationText[]);

        for (int d = 0; d < texts.Length; ++d)
        {
            texts[d].reloadText();
        }
        TextController[] _TextController = (TextController[])(UnityEngine.Object.FindObjectsOfType(typeof(TextController)) as TextController[]);
        for (int k = 0; k < _TextController.Length; ++k)
        {
            _TextController[k].restart();
        }
        keywordInterface[] keywords = (keywordInterface[])(UnityEngine.Object.FindObjectsOfType(typeof(keywordInterface)) as keywordInterface[]);
        for (int o = 0; o < keywords.Length; ++o)
        {
            keywords[o].updateText();
        }
        // Fonts are swapped after the texts reload, and the browser, calendar and chat refreshes
        // that follow assume those objects exist.
        this.updateFonts();
        ((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).wordAdded((storyController)null);
        ((CalendarController)main.getObject("Calendar").GetComponent(typeof(CalendarController))).changeDay();
        ((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).updateLang();
    }

    public virtual void Update()
    {
    }
}

/// <summary>
/// Fills a TextMeshPro text with a localized string from the main object, wrapped between
/// extraTextBefore and extraText. Ids have the form "section_textId", optionally followed by '~'
/// and more, and setId, setText and createText split them that way. getId rebuilds the
/// "section_textId" form. Awake records a font unless one is already set. Update runs once: it
/// reloads the text when initWithString is on, then disables the component.
/// </summary>
[System.Serializable]
public class locationText : UnityEngine.MonoBehaviour
{
    public string textId;

    public string section;

    public string extraText;

    public string extraTextBefore;

    public bool ownStart;

    public TMPro.TMP_FontAsset originalFont;

    public bool initWithString;

    public bool inited;

    public locationText()
    {
        this.extraText = ((string)string.Empty);
        this.extraTextBefore = ((string)string.Empty);
        this.initWithString = ((bool)true);
    }

    public void Awake()
    {
        this.inited = ((bool)true);
        // A font set beforehand wins. Otherwise a TextController's non-null font is preferred over
        // the TextMeshPro or TextMeshProUGUI text's own font.
        if (this.originalFont)
        {
            return;
        }
        if (this.GetComponent(((System.Type)(typeof(TextController)))) && ((TextController)this.GetComponent(((System.Type)(typeof(TextController))))).originalFont)
        {
            this.originalFont = ((TextController)this.GetComponent(((System.Type)(typeof(TextController))))).originalFont;
        }
        else if (this.GetComponent(((System.Type)(typeof(TMPro.TextMeshPro)))))
        {
            this.originalFont = ((TMPro.TMP_Text)this.GetComponent(((System.Type)(typeof(TMPro.TextMeshPro))))).font;
        }
        else if (this.GetComponent(((System.Type)(typeof(TMPro.TextMeshProUGUI)))))
        {
            this.originalFont = ((TMPro.TMP_Text)this.GetComponent(((System.Type)(typeof(TMPro.TextMeshProUGUI))))).font;
        }
    }

    public virtual string getId()
    {
        return Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((string)this.section), ((string)"_")), ((string)this.textId));
    }

    public virtual void setId(string id)
    {
        // For example, "menu_start~2" first becomes "menu_start", then section "menu" and textId
        // "start". With "a_b_c" the textId is just "b", and an id without '_' makes array[1]
        // throw.
        var array = ((string)id).Split(((char[])(((char[])new char[1]{(char)'~'}))));
        array = ((string)array[0]).Split(((char[])(((char[])new char[1]{(char)'_'}))));
        this.textId = ((string)array[1]);
        this.section = ((string)array[0]);
    }

    public virtual void reloadText()
    {
        // Does nothing when no section is set or when the main object does not exist.
        if (string.IsNullOrEmpty(this.section))
        {
            return;
        }
        if (!main.@object)
        {
            return;
        }
        ((TMPro.TMP_Text)this.GetComponent(((System.Type)(typeof(TMPro.TextMeshPro))))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((string)this.extraTextBefore), ((string)main.@object.getString(((string)this.section), ((string)this.textId)))), ((string)this.extraText));
    }

    public virtual void createText(string id)
    {
        // Unlike reloadText, this passes the whole id, including any '~' part, to the one-argument
        // getString.
        var array = ((string)id).Split(((char[])(((char[])new char[1]{(char)'~'}))));
        var array2 = ((string)array[0]).Split(((char[])(((char[])new char[1]{(char)'_'}))));
        this.textId = ((string)array2[1]);
        this.section = ((string)array2[0]);
        ((TMPro.TMP_Text)this.GetComponent(((System.Type)(typeof(TMPro.TextMeshPro))))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((string)this.extraTextBefore), ((string)main.@object.getString(((string)id)))), ((string)this.extraText));
    }

    public virtual void cleanText()
    {
        // With the section emptied, later reloadText calls do nothing.
        this.textId = ((string)string.Empty);
        this.section = ((string)string.Empty);
        ((TMPro.TMP_Text)this.GetComponent(((System.Type)(typeof(TMPro.TextMeshPro))))).text = ((string)string.Empty);
    }

    public virtual void setText(string id)
    {
        // Same steps as createText.
        var array = ((string)id).Split(((char[])(((char[])new char[1]{(char)'~'}))));
        array = ((string)array[0]).Split(((char[])(((char[])new char[1]{(char)'_'}))));
        this.textId = ((string)array[1]);
        this.section = ((string)array[0]);
        ((TMPro.TMP_Text)this.GetComponent(((System.Type)(typeof(TMPro.TextMeshPro))))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((string)this.extraTextBefore), ((string)main.@object.getString(((string)id)))), ((string)this.extraText));
    }

    public void Update()
    {
        // ownStart makes this a one-time step on the first Update. Disabling the component stops
        // further Update calls.
        if (!this.ownStart)
        {
            if (this.initWithString)
            {
                this.reloadText();
            }
            this.ownStart = ((bool)true);
            ((UnityEngine.Behaviour)this).enabled = ((bool)false);
        }
    }

    public void Main()
    {
    }
}

using UnityEngine;

[System.Serializable]
public class AppController : MonoBehaviour
{
    public bool isMinimized;
    public bool _isOpen;
    public Vector2 originalPosition;
    public string type;
    private GameObject clickObject;
    private bool ownStart;
    private bool installed;

    public virtual void moveScroll(string to)
    {
    }

    public virtual bool isVisible()
    {
        // The assignment inside the condition caches installation, so the installer component is
        // queried only until it first reports installed.
        return clickObject && (installed || (main.getObject("desktop" + type).GetComponent(typeof(installAppInterface)) as installAppInterface).appInstalled) && (installed = true) && _isOpen && !isMinimized;
    }

    public virtual bool isOpen()
    {
        return _isOpen;
    }

    public virtual void open()
    {
        open(null);
    }

    public virtual System.Collections.Hashtable internalCollectData()
    {
        return new System.Collections.Hashtable();
    }

    public virtual void internalSetData(System.Collections.Hashtable q)
    {
    }

    /// <summary>
    /// Shows the click overlay so the app can be activated while it stays in the background.
    /// </summary>
    public virtual void background()
    {
        if (ownStart == false)
        {
            _Start();
        }

        clickObject.SetActive(true);
    }

    public virtual void openQueue()
    {
        clickObject.SetActive(false);
    }

    public virtual void open(string param)
    {
        // Lazy setup guards every entry point because open, hide or background may run before the
        // overlay lookup.
        if (ownStart == false)
        {
            _Start();
        }

        clickObject.SetActive(false);
        (main.getObject("desktopBar").GetComponent(typeof(desktopbarController)) as desktopbarController).closeMenu();
        // Restoring a minimized window takes priority; an already open, visible window is left
        // where it is.
        if (isMinimized)
        {
            transform.position = originalPosition;
            isMinimized = false;
        }
        else if (_isOpen == false)
        {
            Vector3 position = transform.position;
            position.y = 30.2f;
            transform.position = position;
            _isOpen = true;
        }
    }

    public virtual void close()
    {
        // Closing parks the window far above view at y 10000 rather than deactivating it.
        Vector3 position = transform.position;
        position.y = 10000;
        transform.position = position;
        _isOpen = false;
    }

    public virtual void hide()
    {
        if (ownStart == false)
        {
            _Start();
        }

        // A second hide would overwrite the saved position with the parked one, so it returns
        // early.
        if (isMinimized)
        {
            return;
        }

        originalPosition = transform.position;
        isMinimized = true;
        Vector3 position = transform.position;
        position.y = 10000;
        transform.position = position;
    }

    public virtual void _Start()
    {
        ownStart = true;
        // Requires a child named openApp; every method that touches clickObject depends on this
        // lookup.
        clickObject = transform.Find("openApp").gameObject;
    }

    public virtual void Update()
    {
    }
}

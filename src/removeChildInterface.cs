/// <summary>
/// Turns its object into a clickable button once init is called. init keeps the given
/// storyController, adds a BoxCollider, scales the object up and pulls it to z -800. A click only
/// logs.
/// </summary>
[System.Serializable]
public class removeChildInterface : UnityEngine.MonoBehaviour
{
    private storyController sc;
    public removeChildInterface() {}
    public virtual void init(storyController scRel)
    {
        UnityEngine.Debug.Log("ENTRO IN REMOVE");
        UnityEngine.Debug.Log(scRel);
        this.sc = scRel;
        UnityEngine.Debug.Log("REMOVE BUTTON " + this.gameObject.name);
        // OnMouseOver needs a collider to fire, so the button cannot react until init has run.
        this.gameObject.AddComponent(typeof (UnityEngine.BoxCollider));
        this.transform.localScale = new UnityEngine.Vector3(10f, 10f, 0f);
        UnityEngine.Vector3 position = this.transform.position;
        position.z = -800f;
        this.transform.position = position;
    }

    public virtual void Start() {}

    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
            UnityEngine.Debug.Log("CLICK");
    }

    public virtual void Update() {}

    public virtual void Main() {}
}

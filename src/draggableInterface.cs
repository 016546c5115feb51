/*
 * Lets an object be dragged in world space with the left mouse button, using the main camera.
 * OnMouseOver starts a drag on button press: it stores the z, moves the object to z = -500 so it
 * draws in front, and saves the offset between the object and the cursor's world point. While the
 * button is held, Update sets x and y to the cursor position plus that offset. On release it
 * restores z and ends the drag. Optional callbacks run at the start, on every drag frame and at
 * the end.
 */
using UnityEngine;

[System.Serializable]
public class draggableInterface : MonoBehaviour
{
    public Transform restrain;

    private Vector3 startPosition;
    private Vector3 startPositionDiff;
    private bool clickInit;
    private System.Action onStarDrag;
    private System.Action onDrag;
    private System.Action onEndDrag;
    /// <summary>
    /// Holds z as an int, so a fractional z is rounded when restored; for example 2.4 comes back as
    /// 2.
    /// </summary>
    private int originalZ;

    /// <summary>
    /// Only these three event names are recognised and other names are ignored; a second call for
    /// the same name replaces the earlier callback.
    /// </summary>
    public virtual void setCallback(string evetType, System.Action action)
    {
        if (evetType == "onStarDrag")
            onStarDrag = action;

        if (evetType == "onDrag")
            onDrag = action;

        if (evetType == "onEndDrag")
            onEndDrag = action;
    }

    public virtual void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (clickInit)
            {
                var dragPos = main.@object.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                // Adding the offset keeps the grabbed point under the cursor instead of snapping
                // the object's pivot to it.
                dragPos += startPositionDiff;

                float x = dragPos.x;
                this.transform.position = new Vector3 { x = x, y = this.transform.position.y, z = this.transform.position.z };

                float y = dragPos.y;
                this.transform.position = new Vector3 { x = this.transform.position.x, y = y, z = this.transform.position.z };

                if (onDrag != null)
                    onDrag();
            }
        }
        else if (clickInit)
        {
            Debug.Log("Coloco z ");
            // Button released during a drag: restore z, run the end callback, then clear the flag
            // so the next press can start a new drag.
            int _z = originalZ;
            this.transform.position = new Vector3 { x = this.transform.position.x, y = this.transform.position.y, z = _z };

            if (onEndDrag != null)
                onEndDrag();

            clickInit = false;
        }
    }

    public virtual void OnMouseOver()
    {
        // The !clickInit check stops a new press from restarting a drag that is already running.
        if (Input.GetMouseButtonDown(0) && !clickInit)
        {
            originalZ = System.Convert.ToInt32(this.transform.position.z);
            this.transform.position = new Vector3 { x = this.transform.position.x, y = this.transform.position.y, z = -500 };

            startPosition = Input.mousePosition;

            var pos = main.@object.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            startPositionDiff = this.transform.position - pos;

            if (onStarDrag != null)
                onStarDrag();
            clickInit = true;
        }
    }
}

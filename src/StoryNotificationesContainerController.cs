/*
 * Spawns notification items from a template object under a container and stacks each one 23 units
 * lower than the last, using a running count that end() lowers again. addNotification copies the
 * template, parents it, sets its text and position, then calls init on its
 * storyStatusChangeIntarface component.
 */
using System;
using UnityEngine;
using TMPro;

[Serializable]
public class StoryNotificationesContainerController : MonoBehaviour
{
    /// <summary>
    /// Number of notifications currently counted. It sets the vertical offset of the next one, and
    /// end() lowers it again.
    /// </summary>
    private int totalNotifies;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void end()
    {
        totalNotifies--;
    }

    public virtual void addNotification(string str)
    {
        totalNotifies++;
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(main.getObject("tplStoryStatusChange"));
        // The parent is assigned before the local position is written, so the coordinates set
        // below are relative to the container.
        gameObject.transform.parent = main.getObject("storyNotificationesContainer").transform;
        ((TextMeshPro)gameObject.transform.Find("tplStoryStatusChangeText").GetComponent(typeof(TextMeshPro))).text = str;
        int num = 0;
        Vector3 localPosition = gameObject.transform.localPosition;
        float x = localPosition.x = num;
        Vector3 vector = gameObject.transform.localPosition = localPosition;
        // The count is raised before this line, so the first notice lands at y = -23 rather than
        // 0, and with three counted the new one sits at y = -69.
        int num2 = -23 * totalNotifies;
        Vector3 localPosition2 = gameObject.transform.localPosition;
        float y = localPosition2.y = num2;
        Vector3 vector2 = gameObject.transform.localPosition = localPosition2;
        int num3 = 0;
        Vector3 localPosition3 = gameObject.transform.localPosition;
        float z = localPosition3.z = num3;
        Vector3 vector3 = gameObject.transform.localPosition = localPosition3;
        ((storyStatusChangeIntarface)gameObject.GetComponent(typeof(storyStatusChangeIntarface))).init();
    }

    public virtual void Main()
    {
    }
}

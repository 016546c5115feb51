/*
 * Shows a version label in this object's TextMesh, built from version.txt in the Resources folder
 * under the data path.
 */
using UnityEngine;

[System.Serializable]
public class AlphaText : MonoBehaviour
{
    public virtual void Start()
    {
        string txt = System.IO.File.ReadAllText(Application.dataPath + "/Resources/version.txt");
        // The text needs at least three space-separated words: the first extends the version
        // number, and the next two form the second line.
        string[] chunks = txt.Split(' ');
        (this.GetComponent(typeof(TextMesh)) as TextMesh).text = "v. 0.9." + chunks[0] + "\n" + chunks[1] + " " + chunks[2];
    }

    public virtual void Update()
    {
    }
}

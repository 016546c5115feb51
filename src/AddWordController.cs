/*
 * Hands out the game objects of the words array in rotation, one per getGameObject call; the first
 * call gives index 1, and the index never passes 8.
 */
using UnityEngine;

[System.Serializable]
public class AddWordController : MonoBehaviour
{
    public addWord[] words;
    private int pointer;

    public virtual GameObject getGameObject()
    {
        if (pointer >= words.Length - 1)
        {
            pointer = -1;
        }

        if (pointer >= 8)
        {
            pointer = -1;
        }

        pointer++;
        return (words[pointer] as addWord).gameObject;
    }
}

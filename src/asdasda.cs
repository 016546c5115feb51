using System;
using UnityEngine;

[Serializable]
public class asdasda : MonoBehaviour
{
    public virtual void Start()
    {
    }

    /// <summary>
    /// Moves the object right at 10 units per second of game time.
    /// </summary>
    public virtual void Update()
    {
        ((Component)this).transform.position = new Vector3(((Component)this).transform.position.x + myTime.deltaTime * 10f, ((Component)this).transform.position.y, ((Component)this).transform.position.z);
    }

    public virtual void Main()
    {
    }
}

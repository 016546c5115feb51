/*
 * Moves its object along world x at 10 units per second of myTime.deltaTime, keeping y and z
 * unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class asdasda : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        transform.position = new Vector3(transform.position.x + myTime.deltaTime * 10f, transform.position.y, transform.position.z);
    }

    public virtual void Main()
    {
    }
}

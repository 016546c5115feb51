using UnityEngine;
using System.Collections;

[System.Serializable]
public class DiaryMenuInterface : MonoBehaviour{

/// <summary>
/// This shared table is what child DiaryMenuOptionInterface objects read their keyword, story and
/// per-app payloads from.
/// </summary>
public Hashtable data;

public virtual void show( Vector3 position , Hashtable info ){
}

public virtual void Start(  ){
}

public virtual void Update(  ){
}

public virtual void Main(  ){
}

}

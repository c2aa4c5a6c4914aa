// Stand-in for the iTween animation library: MoveTo puts the object at hash["position"] at once
// instead of tweening it there.
using System.Collections;
using UnityEngine;

public class iTween
{
    public static void MoveTo(GameObject target, Hashtable hash)
    {
        target.transform.position = (Vector3)hash["position"];
    }
}

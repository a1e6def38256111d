/*
 * Creates obj unless an object named "__DONOTDELE(Clone)" already exists.
 */
using UnityEngine;

public class gSndAdder : MonoBehaviour {
    public GameObject obj;

    private void Start()
    {
        if (GameObject.Find("__DONOTDELE(Clone)") == null)
            Instantiate(obj);
    }


}

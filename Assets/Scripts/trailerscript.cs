/*
 * At Start, replaces the joint field with this object's ConfigurableJoint, found by type name, or
 * null if there is none.
 */
using UnityEngine;

[System.Serializable]
public class trailerscript : MonoBehaviour {

    public AudioClip breaksoud;
    public AudioClip diconnectbodysounds;
    public ConfigurableJoint myJoint;

    public void Start()
    {

        myJoint = GetComponent("ConfigurableJoint") as ConfigurableJoint;

    }

    public void Update()
    {
 
    }

}

/*
 * An empty MonoBehaviour: attaching it adds a component with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class EmptyBehaviourAlpha : MonoBehaviour {


}

using UnityEngine;

// MainManagerSilhueta takes taps only while this component is enabled; it reads nothing else.
public class RotDirPainelSil : MonoBehaviour {
}

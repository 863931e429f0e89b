/*
 * Empty component with no behaviour; it only provides a MonoBehaviour type.
 */
using UnityEngine;

public class ShockWaveDummy : MonoBehaviour {
}

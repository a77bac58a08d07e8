/*
 * An empty MonoBehaviour component: it declares no fields and runs no code.
 */
using UnityEngine;

public class HPManager : MonoBehaviour {
}

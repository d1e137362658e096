/*
 * Component holding an inspector reference to one linked GameObject.
 */
using UnityEngine;

public class ChieldLink : MonoBehaviour
{
	public GameObject mainChield;
}

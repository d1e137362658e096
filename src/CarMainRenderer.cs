/*
 * Exposes one public Renderer reference for other components to read.
 */
using UnityEngine;

public class CarMainRenderer : MonoBehaviour
{
	public Renderer mainRenderer;
}

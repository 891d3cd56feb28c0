/*
 * Marks an attack or hit object of a figure; BaseFigure switches it on and waits for its Animator.
 */
using UnityEngine;

public class Special : MonoBehaviour
{
}

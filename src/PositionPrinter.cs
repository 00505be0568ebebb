/*
 * An empty MonoBehaviour that adds no fields or behaviour of its own.
 */
using UnityEngine;
using Galroza.Utils;

public class PositionPrinter : MonoBehaviour
{
}

/*
 * Adds no behavior of its own; all of it comes from Car.
 */
using UnityEngine;

public class Tank : Car
{
}

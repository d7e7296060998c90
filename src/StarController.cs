/*
 * Declares StarController as a Bullet with no members of its own.
 */
using UnityEngine;

public class StarController : Bullet
{
}

/*
 * Screen controller with no members of its own; it relies on what BaseMonoBehaviour provides.
 */
using UnityEngine;

public class InitScreenController : BaseMonoBehaviour
{

}

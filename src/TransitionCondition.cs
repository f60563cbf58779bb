/*
 * Declares a delegate type taking a GameObject and returning a bool.
 */
using UnityEngine;

public delegate bool TransitionCondition( GameObject obj );

/*
 * Static helper that throws a NullReferenceException with a fixed message when a component
 * reference is null.
 */
using System;
using UnityEngine;

public class GameUtility : MonoBehaviour
{
    /// <summary>
    /// For beginer focus
    /// </summary>
    /// <param name="component"></param>
    public static void CheckComponentIsNull(Component component)
    {
        if (component == null)
        {
            throw new NullReferenceException("Component was not assigned !");
        }
    }
}

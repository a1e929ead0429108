/*
 * Holds a list of strings set in the Unity inspector.
 */
using System.Collections.Generic;
using UnityEngine;
public class TargetExample : MonoBehaviour
{
    [SerializeField]
    public List<string> stringArray;
}

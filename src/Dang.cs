/*
 * Holds a save entry's name and its two label texts; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 存档列表的一项；它的按钮调用ItemInfo.LoadGame
/// </summary>
public class Dang : MonoBehaviour
{
    public string dangname;
    public Text nametxt;
    public Text lvtxt;
}

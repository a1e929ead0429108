/*
 * Registers itself as the shared instance on Awake, then hides until shown.
 */
using UnityEngine;

public class State_UI : MonoBehaviour
{
    public static State_UI _instance;
    public UnityEngine.UI.Text text;

    private void Awake()
    {
        _instance = this;
        this.gameObject.SetActive(false);
    }
}

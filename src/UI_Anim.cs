using UnityEngine;
public class UI_Anim : MonoBehaviour
{
    Animation anim;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Deactivates this GameObject; it activates nothing.
    /// </summary>
    public void Active()
    {
        this.gameObject.SetActive(false);
    }
}

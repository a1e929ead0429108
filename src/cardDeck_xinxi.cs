using TMPro;
using static RotateCard;
using UnityEngine;
using UnityEngine.UI;

public class cardDeck_xinxi : MonoBehaviour
{
    public TMP_InputField temp;
    public TMP_InputField temp1;
    public TMP_InputField temp2;
    public TMP_InputField temp3;
    public Text text;
    public Text text1;
    public Text text2;
    public Text text3;
    public Text text4;
    public Text text5;
    public Text text6;
    public Text text7;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Activates only the first input field, temp. The other three and the labels stay as they are.
    /// </summary>
    public void TmpShow()
    {
        temp.gameObject.SetActive(true);
    }
}

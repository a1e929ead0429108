/*
 * Pooled floating text: each time it is enabled it jumps to a random offset from its parent's
 * origin. Show then sets its message, colour and optional size, and Update fades it while it
 * drifts up or down until it returns itself to the ListObjManager pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextObj : MonoBehaviour
{

    public Text text;
    public bool play;
    public ListObjManager lom;
    private void Awake()
    {
        // The pool comes from the manager's shared instance, so that instance has to be set when
        // this object wakes.
        lom = ListObjManager._instance;
    }
    private void OnEnable()
    {
        transform.localPosition = new Vector3(0, 0, 0);
        // Integer Random.Range excludes the maximum, so the offset is -30 to 29 in x and -10 to 44
        // in y.
        transform.localPosition += new Vector3(Random.Range(-30, 30), Random.Range(-10, 45), 0);

    }
    public void Show(string basetxt, string color,params int[] size)
    {
        text.text = basetxt;
        // Any colour name not listed falls to red.
        switch (color)
        {
            case "green":
                text.color = new Color(0, 1, 0, 1);
                break;
            case "black":
                text.color = new Color(0, 0, 0, 1);
                break;
            case "yellow":
                text.color = new Color(1, 1, 0, 1);
                break;
            case "purple":
                text.color = new Color((float)155 / 255, 0, 1, 1);
                break;
            case "brown":
                text.color = new Color((float)155 / 255, (float)80 / 255, (float)30 / 255, 1);
                break;
            case "pink":
                text.color = new Color(1, 0, 1, 1);
                break;
            case "blue":
                text.color = new Color(0, 0, 1, 1);
                break;


            default:
                text.color = new Color(1, 0, 0, 1);
                
                break;


        }
        // size is optional, and only its first value is used as the font size.
        if (size.Length!=0)
        {
            text.fontSize=size[0];
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Each frame moves the colour a fraction 1.5 times deltaTime toward transparent; at 60 fps
        // that is 2.5% per frame, so alpha falls from 1 to 0.4 in about 36 frames, roughly 0.6 s.
        text.color = Color.Lerp(text.color, Color.clear, Time.deltaTime * 1.5f);
        // play picks upward or downward drift, and a new 1.5 s iTween move is started every frame.
        if (play)
        {
            iTween.MoveBy(gameObject, Vector3.up * 5, 1.5f);
        }
        else
        {
            iTween.MoveBy(gameObject, Vector3.down * 5, 1.5f);
        }
        // Every colour Show sets is opaque, so Show has to be called after each reuse; otherwise
        // the faded alpha sends the object straight back to the pool.
        if (text.color.a <= 0.4f)
        {
            lom.numtxtPush(gameObject);
        }
    }
}

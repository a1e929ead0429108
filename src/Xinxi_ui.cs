/*
 * Pop-up message box that shows text and hides itself again. The shared instance is any copy
 * except the object named 背景故事, which runs a story mode instead: visible for 5 s, then fading out
 * with iTween and turning off after 8 s. Other copies hide after 2.5 s and meanwhile pulse the
 * text and dark background between about 0.5 and 0.95 alpha. TextShow activates the box, sets its
 * text and restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Xinxi_ui : MonoBehaviour
{
    public static Xinxi_ui _instance;
    public Image img;
    public Text text;
    public float time;
    public float ColorAlpha;
    public CanvasManager cm;
    public Fuben_Button fb;
    bool aple;
    private void Awake()
    {
        // The story copy is kept out of _instance, so messages sent through _instance do not go to
        // it.
        if (this.name!= "背景故事")
        {
            _instance = this;
        }
    }
    private void Update()
    {
        if (this.name=="背景故事")
        {
            if (this.gameObject.activeInHierarchy)
            {
                time += Time.deltaTime;
                //状态控制
                if (time>5)
                {
                    iTween.ColorTo(this.gameObject, new Color(1, 1, 1, 0), 3);
                    if (time > 8)
                    {
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (this.gameObject.activeInHierarchy)
            {
                time += Time.deltaTime;
                // Hiding resets the timer and sets both colours to zero alpha before the object
                // turns off.
                if (time > 2.5f)
                {
                    time = 0;
                    text.color = new Color(255, 255, 255, 0);
                    img.color = new Color(255, 255, 255, 0);
                    this.gameObject.SetActive(false);
                }
                // aple flips direction at the bounds: from 0.95 up the alpha falls, from 0.5 down
                // it rises, at 0.5 per second, so one swing of 0.45 takes 0.9 s.
                if (text.color.a >= 0.95)
                {
                    aple = true;
                }
                else if (text.color.a <= 0.5)
                {
                    aple = false;
                }
                if (aple)
                {
                    ColorAlpha -= Time.deltaTime / 2;
                }
                else
                {
                    ColorAlpha += Time.deltaTime / 2;
                }

                text.color = new Color(255, 255, 255, ColorAlpha);
                // The background is dark grey (38/255) with the same alpha as the text.
                img.color = new Color((float)38 / 255, (float)38 / 255, (float)38 / 255, ColorAlpha);
            }
        }
        
    }
    //背景故事是直接显示
    public void TextShow(string txtbase)
    {
        // Calling it again while visible replaces the text and restarts the 2.5 s window.
        this.gameObject.SetActive(true);
        text.text = txtbase;
        time = 0;
    }

}

/*
 * Plays a GIF on this object's RawImage. Start reads Image/Enemy/<current texture name>.gif under
 * Application.dataPath and passes the bytes to UniGif, whose callback stores the decoded frames
 * and sets index to 0. Update then advances one frame every 0.1 seconds, looping, and does nothing
 * while index is still -1.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Gif : MonoBehaviour
{
    private int index = -1;

    private RawImage image;

    private List<UniGif.GifTexture> textureList;

    private float timer;

    // Use this for initialization
    void Start()
    {
        image = GetComponent<RawImage>();
        Stream stream = new FileStream(Application.dataPath + "/Image/Enemy/" + image.texture.name + ".gif", FileMode.Open, FileAccess.Read);//打开路径gif文件

        byte[] data = new byte[stream.Length];//创建数组
        stream.Read(data, 0, (int)stream.Length);//把文件流数据读取到data中
        stream.Close();

        StartCoroutine(UniGif.GetTextureListCoroutine(data, LoadGifHandler, FilterMode.Bilinear, TextureWrapMode.Clamp, false));
    }

    void LoadGifHandler(List<UniGif.GifTexture> list, int count, int width, int height)
    {
        textureList = list;
        index= 0;
    }

    // Update is called once per frame
    void Update()
    {
        // There is no GifTexture.
        if (index == -1)
            return;

        timer += Time.deltaTime;

        if (timer >= 0.1f)
        {
            // Resets to zero rather than subtracting 0.1, so each frame shows for at least 0.1 s,
            // whatever the frame rate.
            timer = 0;

            // Animate.

            image.texture= textureList[index++].m_texture2d;

            // Loop.
            if (index >= textureList.Count)
                index = 0;
        }
    }
}

/*
 * Button showing one loaded file as a banner: init fills the image and caption from the file, and
 * a click passes that file to BannerRouter.click.
 */
using UnityEngine;
using UnityEngine.UI;

using Mimenia.SDK.Networking;
using Mimenia.SDK.BannerRouter;

public class BannerButton : Button
{
    private LoadedFile myFile;
    new public Text text;
    new public RawImage img;

    private void Awake()
    {
        // myFile is read when the click happens, so the file from the latest init is routed; a
        // click before init passes null.
        onClick.AddListener(delegate () { BannerRouter.click(myFile); });
    }

    public void init(LoadedFile pFile)
    {
        myFile = pFile;
        if (img == null)
        {
            img = GetComponent<RawImage>();
            if (img == null)
            {
                // With no RawImage on this object or below it, indexing [0] throws.
                img = GetComponentsInChildren<RawImage>(true)[0];
            }
        }
        if (text == null)
        {
            text = GetComponent<Text>();
            if (text == null)
            {
                text = GetComponentsInChildren<Text>(true)[0];
            }
        }
        img.texture = myFile.asTexture;
        text.text = myFile.GetValue(FileParam.DESCR);
    }
}

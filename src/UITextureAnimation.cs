/*
 * Makes the UITexture show MainTexture. Each render, it reassigns the texture if the two differ.
 */
using UnityEngine;



public class UITextureAnimation : MonoBehaviour
{

    public Texture MainTexture;

    UITexture tex;

    void Awake()
    {
        tex = this.gameObject.GetComponent<UITexture>();
        MainTexture = tex.mainTexture;
        tex.onRender += UpdateValue;

    }

    private void UpdateValue(Material mat)
    {
        if (MainTexture != tex.mainTexture)
        {
            tex.mainTexture = MainTexture;
        }

    }

}

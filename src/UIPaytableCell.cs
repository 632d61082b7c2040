/*
 * Table-view cell that shows one texture at the width and height the caller passes to Init.
 */
using LuaFramework;

public class UIPaytableCell : OWTableViewCell
{
    public UITexture mTexImg;

    public void Init(UnityEngine.Texture tex, int width, int height)
    {
        mTexImg.mainTexture = tex;
        mTexImg.width = width;
        mTexImg.height = height;
    }
}

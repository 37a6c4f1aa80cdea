// Stand-in for the NGUI widgets: plain MonoBehaviours that hold what they are given and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public int height;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public float fillAmount;
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
